namespace TrackingControl.Common.Model.Hdvc
{
    /// <summary>
    /// Conference state of one address.
    /// </summary>
    public class MAddressState
    {
        public string state;
        public string ip;

        public MAddressState(string state, string ip)
        {
            this.state = state;
            this.ip = ip;
        }
    }
}

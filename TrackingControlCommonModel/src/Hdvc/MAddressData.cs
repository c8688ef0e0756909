/*
 * Pairs an address entry's name with its IP string, both stored as given.
 */
namespace TrackingControl.Common.Model.Hdvc
{
    public class MAddressData
    {
        public string name;
        public string ip;

        public MAddressData(string name, string ip)
        {
            this.name = name;
            this.ip = ip;
        }
    }
}

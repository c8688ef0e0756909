namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the PTZCC activation status.
    /// </summary>
    public class RequestGetPtzccActivationStatus : CommandBase
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetPtzccActivationStatus()
        {
            type = "request";
            command = "GetPtzccActivationStatus";
        }
    }
}

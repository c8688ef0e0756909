namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the preset map of a camera.
    /// </summary>
    public class RequestGetPresetMap : CommandBase
    {
        public ushort id;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetPresetMap()
        {
            type = "request";
            command = "GetPresetMap";
            id = ushort.MaxValue;
        }
    }
}

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the preset index map of a camera.
    /// </summary>
    public class RequestGetPresetIndexMap : CommandBase
    {
        public ushort id;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetPresetIndexMap()
        {
            type = "request";
            command = "GetPresetIndexMap";
            id = ushort.MaxValue;
        }
    }
}

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the preset groups of a category.
    /// </summary>
    public class RequestGetPresetGroup : CommandBase
    {
        public ushort category_id;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetPresetGroup()
        {
            type = "request";
            command = "GetPresetGroup";
            category_id = ushort.MaxValue;
        }
    }
}

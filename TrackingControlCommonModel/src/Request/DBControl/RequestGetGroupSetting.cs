namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the group setting, preset groups and camera groups of a category.
    /// </summary>
    public class RequestGetGroupSetting : CommandBase
    {
        public ushort category_id;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetGroupSetting()
        {
            type = "request";
            command = "GetGroupSetting";
            category_id = ushort.MaxValue;
        }
    }
}

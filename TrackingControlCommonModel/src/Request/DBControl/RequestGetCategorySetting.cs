namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request for the group setting of a category.
    /// </summary>
    public class RequestGetCategorySetting : CommandBase
    {
        public ushort category_id;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestGetCategorySetting()
        {
            type = "request";
            command = "GetCategorySetting";
            category_id = ushort.MaxValue;
        }
    }
}

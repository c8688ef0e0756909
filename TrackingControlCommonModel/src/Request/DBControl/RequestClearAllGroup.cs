/*
 * Request for command "ClearAllGroup" that is scoped by a single ushort category_id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     グループクリア要求用クラスです。
    /// </summary>
    public class RequestClearAllGroup : CommandBase
    {
        public ushort category_id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestClearAllGroup()
        {
            type = "request";
            command = "ClearAllGroup";
            // category_id defaults to ushort.MaxValue (65535) until the caller sets the category.
            category_id = ushort.MaxValue;
        }
    }
}

/*
 * Request for command "GetCameraIDAndName" that is filtered by a ushort category_id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     GetCameraIDAndName要求用クラスです。
    /// </summary>
    public class RequestGetCameraIDAndName : CommandBase
    {
        public ushort category_id;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetCameraIDAndName()
        {
            type = "request";
            command = "GetCameraIDAndName";
            // category_id defaults to ushort.MaxValue (65535) until assigned.
            category_id = ushort.MaxValue;
        }
    }
}

/*
 * Request for command "GetCategoryCameraList" that selects a category by an int.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     GetCategoryCameraList要求用クラスです。
    /// </summary>
    public class RequestGetCategoryCameraList : CommandBase
    {
        public int category;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetCategoryCameraList()
        {
            type = "request";
            command = "GetCategoryCameraList";
            // category is an int that defaults to int.MaxValue (2147483647), not a ushort as in
            // RequestGetCameraIDAndName.
            category = int.MaxValue;
        }
    }
}

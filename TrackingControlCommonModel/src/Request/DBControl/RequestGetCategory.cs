/*
 * Paged category query for command "GetCategory" that uses the same page, query and data_num
 * fields as GetControl, GetUser and GetFaceRecognition.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラ分類取得要求用クラスです。
    /// </summary>
    public class RequestGetCategory : CommandBase
    {
        public ushort page;
        public string query;
        public ushort data_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetCategory()
        {
            type = "request";
            command = "GetCategory";
            // page and data_num default to ushort.MaxValue (65535), and query defaults to null.
            page = ushort.MaxValue;
            query = null;
            data_num = ushort.MaxValue;
        }
    }
}

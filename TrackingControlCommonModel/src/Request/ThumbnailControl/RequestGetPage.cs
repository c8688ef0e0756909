/*
 * Request for command "GetPage" that gives a category, a thumbnail count and a page number, all as
 * int.
 */
namespace TrackingControl.Common.Model.Request.ThumbnailControl
{
    /// <summary>
    ///     ページ取得要求用クラスです。
    /// </summary>
    public class RequestGetPage : CommandBase
    {
        public int category;
        public int thumbnailNum;
        public int page;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetPage()
        {
            type = "request";
            command = "GetPage";
            // Each of the three ints defaults to int.MaxValue (2147483647) until assigned.
            category = int.MaxValue;
            thumbnailNum = int.MaxValue;
            page = int.MaxValue;
        }
    }
}

/*
 * Request for command "GetThumbnail" that names one thumbnail by a ushort id.
 */
namespace TrackingControl.Common.Model.Request.ThumbnailControl
{
    /// <summary>
    ///     サムネイル取得要求用クラスです。
    /// </summary>
    public class RequestGetThumbnail : CommandBase
    {
        public ushort id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetThumbnail()
        {
            type = "request";
            command = "GetThumbnail";
            // id defaults to 0 until assigned.
            id = 0;
        }
    }
}

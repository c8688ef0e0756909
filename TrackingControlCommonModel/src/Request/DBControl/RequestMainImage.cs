/*
 * Request for command "MainImage" that identifies its target by an untyped id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プレビュー画像取得用クラスです。
    /// </summary>
    public class RequestMainImage : CommandBase
    {
        public object id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestMainImage()
        {
            type   = "request";
            command = "MainImage";
            // id starts null until a caller assigns it.
            id = null;
        }
    }
}

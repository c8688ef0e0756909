/*
 * Request for command "ClipFaceImage" whose only payload is the string content.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     切り出し顔画像取得リクエスト要求用クラス。
    /// </summary>
    public class RequestClipFaceImage : CommandBase
    {
        public string content;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestClipFaceImage()
        {
            type = "request";
            command = "ClipFaceImage";
            // content stays null until a caller fills it.
            content = null;
        }

    }
}

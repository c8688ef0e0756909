/*
 * Response for "MainImage" that carries the preview image as a string with ack or nack.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     プレビュー画像取得応答用クラスです。
    /// </summary>
    public class ResponseMainImage : ResponseCommand
    {
        public string main_image;

        public ResponseMainImage(bool val, string image)
        {
            command = "MainImage";
            value = val ? "ack" : "nack";
            main_image = image;
        }

    }
}

/*
 * Response for "ClipFaceImage" that maps a bool to "ack" or "nack" and holds FaceImage results.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     切り出し顔画像取得応答用クラス。
    /// </summary>
    public class ResponseClipFaceImage : ResponseCommand
    {
        public FaceImage[] data_list;
        public ResponseClipFaceImage(bool val)
        {
            command = "ClipFaceImage";
            value = val ? "ack" : "nack";
            // data_list starts null because the constructor does not take the images, so a caller
            // assigns them afterwards.
            data_list = null;
        }

    }
}

/*
 * Request for command "SetFaceRecognitionMode" that pairs a ushort id with a mode string.
 */
namespace TrackingControl.Common.Model.Request.FaceRecognitionControl
{
    /// <summary>
    ///     顔認識モード変更要求用クラスです。
    /// </summary>
    public class RequestSetFaceRecognitionMode : CommandBase
    {
        public ushort id;
        public string mode;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetFaceRecognitionMode()
        {
            type = "request";
            command = "SetFaceRecognitionMode";
            // id defaults to 0 and mode to null, so both need assigning.
            id = 0;
            mode = null;
        }
    }
}

/*
 * Request for command "SetFaceRecognitionTarget" that gives an id and an x and y position as uint.
 */
namespace TrackingControl.Common.Model.Request.FaceRecognitionControl
{
    /// <summary>
    ///     顔認識対象変更要求用クラスです。
    /// </summary>
    public class RequestSetFaceRecognitionTarget : CommandBase
    {
        public ushort id;
        public uint position_x;
        public uint position_y;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetFaceRecognitionTarget()
        {
            type = "request";
            command = "SetFaceRecognitionTarget";
            id = 0;
            // The coordinates default to uint.MaxValue (4294967295), while id defaults to 0.
            position_x = uint.MaxValue;
            position_y = uint.MaxValue;
        }
    }
}

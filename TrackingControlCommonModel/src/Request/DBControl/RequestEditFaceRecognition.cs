/*
 * Request for command "EditFaceRecognition" that carries a method, an object id, a target name and
 * face_contents as a string.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     顔認識編集要求用クラスです。
    /// </summary>
    public class RequestEditFaceRecognition : CommandBase
    {
        public string method;
        public object id;
        public string target_name;
        public string face_contents;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditFaceRecognition()
        {
            type = "request";
            command = "EditFaceRecognition";
            // Every field starts null, and a caller sets each value the edit needs.
            method = null;
            id = null;
            target_name = null;
            face_contents = null;
        }
    }
}

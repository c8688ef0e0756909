/*
 * Request for command "RegisterSceneFile" that holds a scene file's name and content as strings.
 */
namespace TrackingControl.Common.Model.Request.SceneFile
{
    /// <summary>
    ///     シーンファイル保存要求用クラスです。
    /// </summary>
    public class RequestRegisterSceneFile : CommandBase
    {
        public string name;
        public string content;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRegisterSceneFile()
        {
            type    = "request";
            command = "RegisterSceneFile";
            // Both strings start null until a caller sets them.
            name    = null;
            content = null;
        }
    }
}

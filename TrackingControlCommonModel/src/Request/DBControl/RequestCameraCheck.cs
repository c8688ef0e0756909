/*
 * Request with type "request" and command "CameraCheck" that carries an array of ushort ids in
 * id_list.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラチェック要求用クラスです。
    /// </summary>
    public class RequestCameraCheck : CommandBase
    {
        public ushort[] id_list;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCameraCheck()
        {
            type = "request";
            command = "CameraCheck";

            // id_list stays null until a caller assigns an array of ids.
            id_list = null;
        }
    }
}

/*
 * Request for command "CameraJoystickCheckExistRecord" that names a joystick through joystick_id
 * and a camera through camera_id, alongside a method string and an id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメリモートジョイスティック連携情報有無チェック要求用クラスです。
    /// </summary>
    public class RequestCameraJoystickCheckExistRecord : CommandBase
    {
        public string id;
        public string method;
        public string joystick_id;
        public int camera_id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCameraJoystickCheckExistRecord()
        {
            type = "request";
            command = "CameraJoystickCheckExistRecord";
            id = null;
            joystick_id = null;
            // camera_id defaults to int.MaxValue (2147483647) until a caller assigns one.
            camera_id = int.MaxValue;

            // method starts as an empty string rather than null, unlike id and joystick_id.
            method = string.Empty;
        }
    }
}

/*
 * Request for command "EditCameraJoystick" that sends an array of MJoystickCamera entries in
 * joystickidlist.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメリモートジョイスティック連携情報編集要求用クラスです。
    /// </summary>
    public class RequestEditCameraJoystick : CommandBase
    {
        public MJoystickCamera[] joystickidlist;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditCameraJoystick()
        {
            type = "request";
            command = "EditCameraJoystick";

            // The array starts null, and a caller assigns the whole set of entries.
            joystickidlist = null;
        }
    }
}

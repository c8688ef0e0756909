/*
 * Request for command "GetJoystickDeviceList" that carries no fields beyond type and command.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ジョイスティックデバイス一覧取得要求用クラスです。
    /// </summary>
    public class RequestGetJoystickDeviceList : CommandBase
    {
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetJoystickDeviceList()
        {
            type = "request";
            command = "GetJoystickDeviceList";
        }
    }
}

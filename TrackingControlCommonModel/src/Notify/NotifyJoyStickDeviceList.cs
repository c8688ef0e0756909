/*
 * Notification wrapping a joystick device list; the caller's ArrayList is stored as given, so
 * later changes to it show in this message.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     ジョイスティック一覧通知用クラスです。Elements are JoystickDeviceModel.
    /// </summary>
    public class NotifyJoyStickDeviceList : CommandBase
    {
        public ArrayList device_list;

        public NotifyJoyStickDeviceList(ArrayList device_list)
        {
            type = "notify";
            command = "JoyStickDeviceList";
            this.device_list = device_list;
        }
    }
}

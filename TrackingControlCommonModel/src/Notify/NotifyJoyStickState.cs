/*
 * Notification of one joystick reading for a camera: the constructor sets the message kind and
 * copies each input value unchanged into the field of the same name.
 */
namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     ジョイスティック状態通知用クラスです。
    /// </summary>
    public class NotifyJoyStickState : CommandBase
    {
        public int camera_id;
        public int zoom_control;
        public int buttons;
        public int z;
        public int axis;
        public int pov;

        public NotifyJoyStickState(int camera_id, int zoom_control, int buttons, int z, int axis, int pov)
        {
            type = "notify";
            command = "JoyStickState";
            this.camera_id = camera_id;
            this.zoom_control = zoom_control;
            this.buttons = buttons;
            this.z = z;
            this.axis = axis;
            this.pov = pov;
        }
    }
}

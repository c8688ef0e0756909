using System;

namespace TrackingControl.Common.Model
{
    /// <summary>
    /// Shortcut settings; joystick is the JoystickDal.JOYSTICK_AXIS value that drives zoom
    /// (0 when null or empty).
    /// </summary>
    public class MShortcut
    {
        public string keyboard;
        public int joystick;

        public MShortcut(object keyboard, object joystick)
        {
            this.keyboard = (keyboard == null || keyboard is DBNull) ? null : keyboard.ToString();
            this.joystick = (joystick == null || joystick is DBNull || joystick.ToString() == "") ? 0 : Convert.ToInt32(joystick);
        }
    }
}

/*
 * Carries one joystick's GUIDs, names and type as plain strings. The constructor copies its
 * camel-case parameters into the snake_case fields.
 */
namespace TrackingControl.Common.Model.Joystick
{
    /// <summary>
    /// A connected joystick as reported by DirectInput.
    /// </summary>
    public class JoystickDeviceModel
    {
        public string instance_guid;
        public string product_guid;
        public string instance_name;
        public string product_name;
        public string type;

        /// <summary>
        /// GUIDs arrive as strings and are stored without any format check.
        /// </summary>
        public JoystickDeviceModel(string instanceGuid, string productGuid, string instanceName, string productName, string type)
        {
            this.instance_guid = instanceGuid;
            this.product_guid = productGuid;
            this.instance_name = instanceName;
            this.product_name = productName;
            this.type = type;
        }
    }
}

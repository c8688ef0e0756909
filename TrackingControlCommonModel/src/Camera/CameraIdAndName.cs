/*
 * Holds a camera's ushort id together with its name, both set by the constructor.
 */
namespace TrackingControl.Common.Model.Camera
{
    public class CameraIdAndName
    {
        public ushort id;
        public string name;

        public CameraIdAndName(ushort id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }
}

/*
 * Pairs a camera id with that camera's power flag.
 */
namespace TrackingControl.Common.Model.Camera
{
    public class CameraPowerState
    {
        public ushort camera_id;
        public bool camera_power;
    }
}

/*
 * Holds a preset image id, starting at int.MinValue, and an update flag starting false.
 */
namespace TrackingControl.Common.Model.Camera
{
    public class CameraPresetImage
    {
        public int id;
        public bool update;

        public CameraPresetImage()
        {
            id = int.MinValue;
            update = false;
        }
    }
}

/*
 * Keeps pan values and tilt values in two separate string arrays.
 */
namespace CACSDK
{
    public struct PanTiltData
    {
        public string[] panData;
        public string[] tiltData;
    }
}

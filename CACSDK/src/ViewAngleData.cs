/*
 * Holds five horizontal and five vertical view-angle values as doubles, numbered 1 to 5; nothing
 * here fills or reads them.
 */
namespace CACSDK
{
    public struct ViewAngleData
    {
        public double zoomHViewAngle1;
        public double zoomHViewAngle2;
        public double zoomHViewAngle3;
        public double zoomHViewAngle4;
        public double zoomHViewAngle5;
        public double zoomVViewAngle1;
        public double zoomVViewAngle2;
        public double zoomVViewAngle3;
        public double zoomVViewAngle4;
        public double zoomVViewAngle5;
    }
}

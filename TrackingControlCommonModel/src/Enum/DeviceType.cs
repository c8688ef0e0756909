/*
 * Device kinds numbered 0 to 4 in declaration order.
 */
namespace TrackingControl.Common.Model.Enum
{
    public enum DeviceType
    {
        PTZCameraAndAWHEA10 = 0,
        PTZCameraAndImage,
        PTZCamera,
        Projector,
        Hdvc
    }
}

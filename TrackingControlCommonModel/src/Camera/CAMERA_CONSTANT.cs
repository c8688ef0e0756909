namespace TrackingControl.Common.Model.Camera
{
    public enum CAMERA_CONSTANT
    {
        /// <summary>
        /// Outside the speed range 1..99: marks "no speed".
        /// </summary>
        PARAM_ALL_RANGE = 65535
    }
}

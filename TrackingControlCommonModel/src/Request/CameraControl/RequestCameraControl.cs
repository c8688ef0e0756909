namespace TrackingControl.Common.Model.Request.CameraControl
{
    /// <summary>
    ///     カメラ制御要求用クラスです。
    ///     control names the operation; value, value2, position_x/y, view sizes and name carry its
    ///     arguments. The per-camera commands without a class of their own (GetCameraState,
    ///     GetCameraSetting, GetImage, Image, SubImage, Record, ImageAdjust, GetPresetSpeed,
    ///     GetPresetIsSupportNameOrImage, GetCameraPowerByCameraId) use the same fields.
    /// </summary>
    public class RequestCameraControl : CommandBase
    {
        public ushort id;
        public string control;
        public double value;
        public double value2;
        public double position_x;
        public double position_y;
        public uint view_x;
        public uint view_y;
        public uint sub_view_x;
        public uint sub_view_y;
        public string name;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCameraControl()
        {
            type = "request";
            command = "CameraControl";
            id = 0;
            control = null;
            name = null;
        }
    }
}

/*
 * Request message for a calibration run that carries a whole camera configuration, for the main
 * and the sub connection alike, together with tracking parameters and a detection area. The
 * constructor sets only type and command. Every other field stays at its default until assigned:
 * null for strings, arrays and camera_type, and zero for numbers.
 */
namespace TrackingControl.Common.Model.Request.CameraControl
{
    /// <summary>
    ///     キャリブレーション要求用クラスです。
    /// </summary>
    public class RequestCalibrationBtnClick : CommandBase
    {
        public ushort id;
        public string name;
        public string ip_address;
        public int port_no;
        public string login;
        public string password;
        public int frame;
        public string sub_name;
        public string sub_ip_address;
        public int sub_port_no;
        public string sub_login;
        public string sub_password;
        public object camera_type;
        public ushort zoom;
        public ushort height;
        public ushort distance;
        public short angle;
        public ushort[] angle_mode;
        public ushort[] angle_zoom;
        public string detection;
        public string lost;
        public ushort lost_action_wait_sec;
        public ushort auto_start;
        public ushort sensitivity;
        public ushort template_matching_level;
        public int[] detect_area;
        public string scene_file_name;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCalibrationBtnClick()
        {
            type = "request";
            command = "CalibrationBtnClick";
        }
    }
}

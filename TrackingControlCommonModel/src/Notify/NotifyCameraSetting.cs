/*
 * Carries one camera's settings as a CameraSetting notify message. The constructor sets only the
 * type and command. Every other field keeps its default until the sender fills it: strings and
 * arrays such as angle_mode or disable_area stay null, and numbers stay zero. The object-typed
 * fields camera_type, frame, face_recognition_id and preset_id take a value of any type.
 */
using System;

namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     カメラ設定通知用クラスです。
    /// </summary>
    public class NotifyCameraSetting : CommandBase
    {
        public UInt16 id;
        public string name;
        public string ip_addr;
        public int PortNo;
        public string sub_name;
        public string sub_ip_addr;
        public object camera_type;
        public object frame;
        public string image_path;
        public UInt16 zoom;
        public UInt32 height;
        public UInt32 distance;
        public Int16 angle;
        public UInt16[] angle_mode;
        public UInt16[] angle_zoom;
        public string detection;
        public string lost;
        public UInt16 lost_action_wait_sec;
        public UInt16 auto_start;
        public UInt16 sensitivity;
        public UInt16 template_matching_level;
        public int[] disable_area;
        public int[] detect_area;
        public string scene_file_name;
        public object face_recognition_id;
        public object preset_id;
        public int target_speed;
        public string preset_color;
        public int image_capture_type;
        public int sdi_channel_no;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public NotifyCameraSetting()
        {
            type = "notify";
            command = "CameraSetting";
        }
    }
}

/*
 * Carries one camera's live state as a CameraState notify message. The constructor sets the type
 * and command and allocates preset with 9 entries, target_position with 2, target_position_area
 * with 4 and pan_tilt_limit with 4. Other arrays, imageList and the strings stay null until
 * filled, and the numeric and bool fields start at zero or false.
 */
using System;
using System.Collections;

namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     カメラ状態通知用クラスです。
    /// </summary>
    public class NotifyCameraState : CommandBase
    {
        public UInt16 id;
        public UInt16 connection;
        public UInt16 detection;
        public UInt16 tracking;
        public UInt16 lost;
        public UInt16 angle;
        public UInt16[] preset;
        public UInt16 angle_type;
        public UInt16[] target_position;
        public int[] target_position_area;
        public UInt16[] pan_tilt_limit;
        public UInt16 face_recognition;

        public int gain;
        public int wb;
        public int shutter;
        public int nd;
        public string focus;
        public string iris;
        public bool imageUpdate;
        public ArrayList imageList;
        public bool focusAuto;
        public bool irisAuto;
        public int sdRecord;
        public int lightRuntime;
        public string modelName;
        public int[] inputList;
        public bool zoom_pos_capability;
        public bool zoom_speed_capability;

        /// <summary>
        ///     コンストラクタ。The fixed-size arrays are allocated here because CameraStatus fills
        ///     them by index.
        /// </summary>
        public NotifyCameraState()
        {
            type = "notify";
            command = "CameraState";
            // Index writes beyond these sizes, for example preset[9], throw an
            // IndexOutOfRangeException.
            preset = new UInt16[9];
            target_position = new UInt16[2];
            target_position_area = new int[4];
            pan_tilt_limit = new UInt16[4];
        }
    }
}

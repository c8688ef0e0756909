/*
 * Holds a camera's live state: connection, detection, tracking, lost and angle flags, and nine
 * preset flags. It also holds the target position and its settable area, pan/tilt limits, adjust
 * readings, an image list, and model and input details. The private constructData turns it into a
 * state notification or a get-state response, sending bools as 0/1 UInt16 values. NotifyCommand
 * and ResponseCommand call it and set the id. CheckValues compares two instances field by field.
 */
using System;
using System.Collections;
using System.Linq;
using TrackingControl.Common.Model.Notify;
using TrackingControl.Common.Model.Response;
using TrackingControl.Common.Model.Struct;

namespace TrackingControl.Common.Model.Camera
{
    public class CameraStatus
    {
        public bool Connection;
        public bool Detection;
        public bool Tracking;
        public bool Lost;
        public bool Angle;
        public bool[] Preset;

        public UInt16 AngleType;
        public UInt16[] TargetPosition;
        public SQUAREDATA TargetPositionSetArea;
        public UInt16[] PanTiltLimit;
        public bool FaceRecognition;

        public int Gain;
        public int Wb;
        public int Shutter;
        public int NdFilter;
        public string Focus;
        public string Iris;

        public bool imageUpdate;
        public ArrayList imageList;

        public bool FocusAuto;
        public bool IrisAuto;

        public int sdRecord;
        public int LightRuntime;

        public string ModelName;
        /// <summary>
        /// CheckValues treats two InputList values as equal when they are the same array, including
        /// both null. Two non-null arrays with equal elements also match, so {0, 2} and a separate
        /// {0, 2} are equal. Null and an empty array are not.
        /// </summary>
        public int[] InputList;

        public bool ZoomPosCapability;
        public bool ZoomSpeedCapability;

        /// <summary>
        /// Adjust readings, sdRecord, LightRuntime and each side of the target area start at -1.
        /// Target position and pan/tilt limits start at 65535, strings and InputList at null, and
        /// imageList as an empty ArrayList. Both zoom capabilities start true.
        /// </summary>
        public CameraStatus()
        {
            Connection = false;
            Detection = false;
            Tracking = false;
            Lost = false;
            Angle = false;
            // Nine preset slots. constructData writes this many entries into the command's preset
            // array, which must be at least as long.
            Preset = new bool[9];

            // カメラアングル情報
            AngleType = 0;
            TargetPosition = new UInt16[2] { 65535, 65535 };
            TargetPositionSetArea.area_x = -1;
            TargetPositionSetArea.area_y = -1;
            TargetPositionSetArea.area_width = -1;
            TargetPositionSetArea.area_height = -1;
            PanTiltLimit = new UInt16[4] { 65535, 65535, 65535, 65535 };
            FaceRecognition = false;

            Gain = -1;
            Wb = -1;
            Shutter = -1;
            NdFilter = -1;
            Focus = null;
            Iris = null;

            imageUpdate = false;
            imageList = new ArrayList();
            FocusAuto = false;
            IrisAuto = false;

            sdRecord = -1;
            LightRuntime = -1;

            ModelName = null;
            InputList = null;

            ZoomPosCapability = true;
            ZoomSpeedCapability = true;
        }

        /// <summary>
        /// constructData is private, so this method and ResponseCommand are the only way out. Each
        /// relies on its type string matching a branch; otherwise the cast yields null and ret.id
        /// throws.
        /// </summary>
        public CommandBase NotifyCommand(UInt16 id)
        {
            NotifyCameraState ret = (NotifyCameraState)constructData("CameraState");
            ret.id = id;
            return ret;
        }

        public CommandBase ResponseCommand(UInt16 id)
        {
            ResponseGetCameraState ret = (ResponseGetCameraState)constructData("GetCameraState");
            ret.id = id;
            return ret;
        }

        /// <summary>
        /// True only when every field but imageList matches; the first difference returns false. Loops assume
        /// input arrays are at least as long as this one's.
        /// </summary>
        public bool CheckValues(CameraStatus input)
        {
            // 通信状態
            if (this.Connection != input.Connection) return false;

            // 検出状態
            if (this.Detection != input.Detection) return false;

            // 追尾状態
            if (this.Tracking != input.Tracking) return false;

            // ロスト状態
            if (this.Lost != input.Lost) return false;

            // アングル状態
            if (this.Angle != input.Angle) return false;

            // プリセット情報
            for (int i = 0; i < this.Preset.Length; i++)
            {
                if (this.Preset[i] != input.Preset[i]) return false;
            }

            // カメラアングル種別
            if (this.AngleType != input.AngleType) return false;

            // ターゲット位置情報 [座標(水平/垂直)]
            for (int i = 0; i < this.TargetPosition.Length; i++)
            {
                if (this.TargetPosition[i] != input.TargetPosition[i]) return false;
            }

            // ターゲット位置設定エリア
            if (this.TargetPositionSetArea.area_x != input.TargetPositionSetArea.area_x ||
                this.TargetPositionSetArea.area_y != input.TargetPositionSetArea.area_y ||
                this.TargetPositionSetArea.area_width != input.TargetPositionSetArea.area_width ||
                this.TargetPositionSetArea.area_height != input.TargetPositionSetArea.area_height)
            {
                return false;
            }

            // パン/チルト角度リミット (0:右リミット/1:左リミット/2:上リミット/3:下リミット)
            for (int i = 0; i < this.PanTiltLimit.Length; i++)
            {
                if (this.PanTiltLimit[i] != input.PanTiltLimit[i]) return false;
            }
            
            // 顔認識情報
            if (this.FaceRecognition != input.FaceRecognition) return false;

            // 自動設定値- 
            if (this.Gain != input.Gain) return false;
            // Shutter is checked before Wb here. Order does not change the result, since any
            // difference returns false.
            if (this.Shutter != input.Shutter) return false;
            if (this.Wb != input.Wb) return false;
            if (this.NdFilter != input.NdFilter) return false;
            // Focus and Iris are strings, so != compares their text, and two nulls match.
            if (this.Focus != input.Focus) return false;
            if (this.Iris != input.Iris) return false;

            // サムネイル画像更新状態
            if (this.imageUpdate != input.imageUpdate) return false;

            if (this.FocusAuto != input.FocusAuto) return false;
            if (this.IrisAuto != input.IrisAuto) return false;

            if (this.sdRecord != input.sdRecord) return false;
            if (this.LightRuntime != input.LightRuntime) return false;

            // モデル名
            if (this.ModelName != input.ModelName) return false;
            
            // LUT入力
            if (this.InputList != input.InputList && (this.InputList == null || input.InputList == null || !this.InputList.SequenceEqual(input.InputList))) return false;

            // ズーム位置
            if (this.ZoomPosCapability != input.ZoomPosCapability) return false;
            if (this.ZoomSpeedCapability != input.ZoomSpeedCapability) return false;

            return true;
        }

        /// <summary>
        /// Writes into arrays that the command objects supply (preset, target_position,
        /// target_position_area, pan_tilt_limit), so those must already exist and be long enough.
        /// The get-state branch fills only the flags, presets, angle type, target, limits, face
        /// recognition and zoom capabilities. The adjust values, image fields, sdRecord,
        /// LightRuntime, model name and input list are set only in the notification.
        /// </summary>
        private CommandBase constructData(string type)
        {
            if (type == "CameraState")
            {
                NotifyCameraState data = new NotifyCameraState();

                // 通信状態
                data.connection = (UInt16)(this.Connection ? 1 : 0);

                // 検出状態
                data.detection = (UInt16)(this.Detection ? 1 : 0);

                // 追尾状態
                data.tracking = (UInt16)(this.Tracking ? 1 : 0);

                // ロスト状態
                data.lost = (UInt16)(this.Lost ? 1 : 0);

                // アングル状態
                if(this.Angle == false)
                {
                    // angle is inverted. Angle false sends 1, and Angle true reaches the else
                    // branch, which sends 0.
                    data.angle = 1;
                }
                else
                {
                    data.angle = (UInt16)(this.Angle ? 0 : 1);
                }

                // プリセット情報
                for (int i = 0; i < this.Preset.Count(); i++)
                {
                    data.preset[i] = (UInt16)(this.Preset[i] ? 1 : 0);
                }

                // カメラアングル種別
                data.angle_type = this.AngleType;

                // ターゲット位置情報 [座標(水平/垂直)]
                data.target_position[0] = this.TargetPosition[0];
                data.target_position[1] = this.TargetPosition[1];

                // ターゲット座標の設定可能範囲
                data.target_position_area[0] = this.TargetPositionSetArea.area_x;
                data.target_position_area[1] = this.TargetPositionSetArea.area_y;
                data.target_position_area[2] = this.TargetPositionSetArea.area_width;
                data.target_position_area[3] = this.TargetPositionSetArea.area_height;

                // パン/チルト角度リミット (0:右リミット/1:左リミット/2:上リミット/3:下リミット)
                data.pan_tilt_limit[0] = this.PanTiltLimit[0];
                data.pan_tilt_limit[1] = this.PanTiltLimit[1];
                data.pan_tilt_limit[2] = this.PanTiltLimit[2];
                data.pan_tilt_limit[3] = this.PanTiltLimit[3];

                data.face_recognition = (UInt16)(this.FaceRecognition ? 1 : 0);

                data.gain = this.Gain;
                data.wb = this.Wb;
                data.shutter = this.Shutter;
                data.nd = this.NdFilter;
                data.focus = this.Focus;
                data.iris = this.Iris;

                data.imageUpdate = this.imageUpdate;
                // The command gets this same ArrayList, not a copy, so later changes to imageList
                // show in it.
                data.imageList = this.imageList;
                data.focusAuto = this.FocusAuto;
                data.irisAuto = this.IrisAuto;

                data.sdRecord = this.sdRecord;
                data.lightRuntime = this.LightRuntime;

                // モデル名
                data.modelName = this.ModelName;
                
                // 入力レベル（0:BASE/1:SDI/2:HDMI）
                data.inputList = this.InputList;
                
                // ズーム位置
                data.zoom_pos_capability = this.ZoomPosCapability;
                data.zoom_speed_capability = this.ZoomSpeedCapability;

                return data;
            }
            else if (type == "GetCameraState")
            {
                ResponseGetCameraState data = new ResponseGetCameraState(true);

                // 通信状態
                data.connection = (UInt16)(this.Connection ? 1 : 0);

                // 検出状態
                data.detection = (UInt16)(this.Detection ? 1 : 0);

                // 追尾状態
                data.tracking = (UInt16)(this.Tracking ? 1 : 0);

                // ロスト状態
                data.lost = (UInt16)(this.Lost ? 1 : 0);

                // アングル状態
                if(this.Angle == false)
                {
                    // Same inversion as the notification branch: false sends 1 and true sends 0.
                    data.angle = 1;
                }
                else
                {
                    data.angle = (UInt16)(this.Angle ? 0 : 1);
                }

                // プリセット情報
                for (int i = 0; i < this.Preset.Count(); i++)
                {
                    data.preset[i] = (UInt16)(this.Preset[i] ? 1 : 0);
                }

                // カメラアングル種別
                data.angle_type = this.AngleType;

                // ターゲット位置情報 [座標(水平/垂直)]
                data.target_position[0] = this.TargetPosition[0];
                data.target_position[1] = this.TargetPosition[1];

                // ターゲット座標の設定可能範囲
                data.target_position_area[0] = this.TargetPositionSetArea.area_x;
                data.target_position_area[1] = this.TargetPositionSetArea.area_y;
                data.target_position_area[2] = this.TargetPositionSetArea.area_width;
                data.target_position_area[3] = this.TargetPositionSetArea.area_height;

                // パン/チルト角度リミット (0:右リミット/1:左リミット/2:上リミット/3:下リミット)
                data.pan_tilt_limit[0] = this.PanTiltLimit[0];
                data.pan_tilt_limit[1] = this.PanTiltLimit[1];
                data.pan_tilt_limit[2] = this.PanTiltLimit[2];
                data.pan_tilt_limit[3] = this.PanTiltLimit[3];

                data.face_recognition = (UInt16)(this.FaceRecognition ? 1 : 0);
                
                // ズーム位置
                data.zoom_pos_capability = this.ZoomPosCapability;
                data.zoom_speed_capability = this.ZoomSpeedCapability;

                return data;
            }
            return null;
        }
    }
}

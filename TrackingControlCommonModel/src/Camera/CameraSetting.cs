/*
 * Keeps one camera's configuration: connection and login details, position, angle limits,
 * detection and lost behavior, areas and presets. Setters write single fields, and some convert
 * numeric codes. A 0 clears Frame, FaceRecognitionID and PresetID to null, and 1/0 becomes a bool
 * for AutoStart and AngleMode. constructData copies the configuration into a notification or a
 * get-response command, and NotifyCommand or ResponseCommand then stamps it with an id.
 * CheckValues compares two instances field by field and returns false at the first difference.
 */
using System;
using System.Linq;
using TrackingControl.Common.Model.Struct;
using TrackingControl.Common.Model.Notify;
using TrackingControl.Common.Model.Response;

namespace TrackingControl.Common.Model.Camera
{
    //CameraSetting
    public class CameraSetting
    {
        public bool Enable;
        public string Name;
        public string IpAddress;
        public int PortNo;
        public string Login;
        public string Password;

        /// <summary>
        /// The sub-device fields mirror the main connection fields. Only SubName and SubIpAddress
        /// are sent by constructData and compared by CheckValues.
        /// </summary>
        public string SubName;
        public string SubIpAddress;
        public int? SubPortNo;
        public string SubLogin;
        public string SubPassword;

        /// <summary>
        /// CameraType, Frame, FaceRecognitionID and PresetID are object so they can hold null or a
        /// boxed number. CheckValues compares CameraType and Frame through Convert.ToString. A
        /// boxed ushort 3 and a boxed int 3 both become "3" and match, and null becomes an empty
        /// string.
        /// </summary>
        public object CameraType;
        public object Frame;
        public string ImagePath;

        public UInt16 MaxZoom;

        public UInt32 PositionHeight;
        public UInt32 PositionDistance;
        public Int16 PositionAngle;
        public bool[] AngleMode;
        public UInt16[] AngleZoom;

        public string Detection;
        public string Lost;
        public UInt16 LostActionWaitSec;
        public bool AutoStart;
        public UInt16 Sensitivity;
        public UInt16 TemplateMatchingLevel;

        public SQUAREDATA DisableArea;
        public int[] DetectArea;
        public string SceneFileName;
        public object FaceRecognitionID;
        public object PresetID;
        public int LightRuntime;
        public string ModelName;
        public int TargetSpeed;
        public string PresetColor;
        public int ImageCaptureType;
		public int SdiChannelNo;
        public int presetSpeed; // スナップショット投影速度

        /// <summary>
        /// Most numeric fields start at their type's maximum (65535, uint.MaxValue, int.MaxValue,
        /// or 32767 for the angle), and text fields start at null. A fresh instance carries these
        /// values into constructData unchanged. PortNo starts at 4352, the same value MCamera falls
        /// back to when its port text is "null".
        /// </summary>
        public CameraSetting()
        {
            Enable = false;
            Name = null;
            IpAddress = null;
            PortNo = 4352;
            Login = null;
            Password = null;

            SubName = null;
            SubIpAddress = null;
            // SubPortNo is nullable yet starts at int.MaxValue rather than null, and neither
            // constructData nor CheckValues reads it.
            SubPortNo = int.MaxValue;
            SubLogin = null;
            SubPassword = null;

            CameraType = null;
            Frame = null;
            ImagePath = null;

            MaxZoom = 65535;

            PositionHeight = uint.MaxValue;
            PositionDistance = uint.MaxValue;
            PositionAngle = 32767;
            // AngleMode and AngleZoom have three entries each, which bounds what SetAngleMode and
            // SetAngleZoom accept. CheckValues indexes the other instance's arrays by these
            // lengths.
            AngleMode = new bool[3];
            AngleZoom = new UInt16[3] { 65535, 65535, 65535 };
            Detection = null;
            Lost = null;
            LostActionWaitSec = 65535;
            AutoStart = false;
            Sensitivity = 65535;
            TemplateMatchingLevel = 65535;
            // DetectArea has two entries, so SetDetectArea accepts at most two values.
            DetectArea = new int[2] { int.MaxValue, int.MaxValue };
            SceneFileName = null;
            FaceRecognitionID = null;
            PresetID = null;
            LightRuntime = int.MaxValue;
            ModelName = null;
            TargetSpeed = int.MaxValue;
            PresetColor = null;
            ImageCaptureType = 0;
            SdiChannelNo = 0;
            presetSpeed = 50;
        }

        public void SetName(string val)
        {
            this.Name = val;
        }

        public void SetIPAddr(string val)
        {
            this.IpAddress = val;
        }

        public void SetPortNo(int val)
        {
            this.PortNo = val;
        }

        public void SetLogin(string val)
        {
            this.Login = val;
        }

        public void SetPassword(string val)
        {
            this.Password = val;
        }

        public void SetSubName(string val)
        {
            this.SubName = val;
        }

        public void SetSubIPAddr(string val)
        {
            this.SubIpAddress = val;
        }

        public void SetSubPortNo(int val)
        {
            this.SubPortNo = val;
        }

        public void SetSubLogin(string val)
        {
            this.SubLogin = val;
        }

        public void SetSubPassword(string val)
        {
            this.SubPassword = val;
        }

        public void SetCameraType(ushort val)
        {
            this.CameraType = val;
        }

        /// <summary>
        /// 0 means no frame and is stored as null. CheckValues sees that null as an empty string,
        /// while any other value is kept as a boxed int.
        /// </summary>
        public void SetFrame(int val)
        {
            if (val == 0)
            {
                this.Frame = null;
            }
            else
            {
                this.Frame = val;
            }
        }

        public void SetImagePath(string val)
        {
            this.ImagePath = val;
        }

        public void SetZoom(ushort val)
        {
            this.MaxZoom = val;
        }

        public void SetHeight(uint val)
        {
            this.PositionHeight = val;
        }

        public void SetDistance(uint val)
        {
            this.PositionDistance = val;
        }

        public void SetAngle(Int16 val)
        {
            this.PositionAngle = val;
        }

        /// <summary>
        /// Only 1 and 0 change an entry; any other code leaves it as it was. Given {1, 5}, entry 0
        /// becomes true, entry 1 keeps its old value and entry 2 is untouched. More than three
        /// values throw IndexOutOfRangeException, and a null array makes Count throw
        /// ArgumentNullException.
        /// </summary>
        public void SetAngleMode(ushort[] val)
        {
            for (int i = 0; i < val.Count(); i++)
            {
                if (val[i] == 1)
                {
                    this.AngleMode[i] = true;
                }
                if (val[i] == 0)
                {
                    this.AngleMode[i] = false;
                }
            }
        }

        /// <summary>
        /// Overwrites entries from index 0 up to val's length and keeps the rest. Given {100}, only
        /// entry 0 changes. More than three values throw IndexOutOfRangeException.
        /// </summary>
        public void SetAngleZoom(ushort[] val)
        {
            for (int i = 0; i < val.Count(); i++)
            {
                this.AngleZoom[i] = val[i];
            }
        }

        public void SetDetection(string val)
        {
            this.Detection = val;
        }

        public void SetLost(string val)
        {
            this.Lost = val;
        }

        public void SetLostActionWaitSec(ushort val)
        {
            this.LostActionWaitSec = val;
        }

        /// <summary>
        /// Codes other than 0 and 1 leave AutoStart unchanged.
        /// </summary>
        public void SetAutoStart(ushort val)
        {
            if (val == 1)
            {
                this.AutoStart = true;
            }
            if (val == 0)
            {
                this.AutoStart = false;
            }
        }

        public void SetSensitivity(ushort val)
        {
            this.Sensitivity = val;
        }

        public void SetTemplateMatchingLevel(ushort val)
        {
            this.TemplateMatchingLevel = val;
        }

        public void SetDisableArea(SQUAREDATA val)
        {
            this.DisableArea = val;
        }

        /// <summary>
        /// Overwrites DetectArea from index 0 and keeps later entries. More than two values throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetDetectArea(int[] val)
        {
            for (int i = 0; i < val.Count(); i++)
            {
                this.DetectArea[i] = val[i];
            }
        }

        public void SetSceneFileName(string val)
        {
            this.SceneFileName = val;
        }

        /// <summary>
        /// 0 clears the id to null. CheckValues turns null back into 0 through Convert.ToInt32, so
        /// a cleared id and an id of 0 compare equal.
        /// </summary>
        public void SetFaceRecognitionID(ushort val)
        {
            if (val == 0)
            {
                this.FaceRecognitionID = null;
            }
            else
            {
                this.FaceRecognitionID = val;
            }
        }

        /// <summary>
        /// 0 clears the preset to null, and CheckValues reads null as 0 just as it does for
        /// FaceRecognitionID.
        /// </summary>
        public void SetPresetID(ushort val)
        {
            if (val == 0)
            {
                this.PresetID = null;
            }
            else
            {
                this.PresetID = val;
            }
        }

        /// <summary>
        /// The ushort widens into the int field. LightRuntime is kept here but is neither sent by
        /// constructData nor compared by CheckValues.
        /// </summary>
        public void SetLightRuntime(ushort val)
        {
            this.LightRuntime = val;
        }

        public void SetModelName(string val)
        {
            this.ModelName = val;
        }

        public void SetPresetColor(string val)
        {
            this.PresetColor = val;
        }

        public void SetImageCaptureType(int val)
        {
            this.ImageCaptureType = val;
        }

        public void SetSdiChannelNo(int val)
        {
            this.SdiChannelNo = val;
        }

        public void SetPresetSpeed(int val)
        {
            this.presetSpeed = val;
        }

        /// <summary>
        /// Relies on constructData returning a NotifyCameraSetting for "CameraSetting". If the two
        /// strings stop matching, constructData returns null and setting ret.id throws
        /// NullReferenceException.
        /// </summary>
        public CommandBase NotifyCommand(UInt16 id)
        {
            NotifyCameraSetting ret = (NotifyCameraSetting)constructData("CameraSetting");
            ret.id = id;
            return ret;
        }

        /// <summary>
        /// Same pattern as NotifyCommand, relying on the "GetCameraSetting" branch of
        /// constructData.
        /// </summary>
        public CommandBase ResponseCommand(UInt16 id)
        {
            ResponseGetCameraSetting ret = (ResponseGetCameraSetting)constructData("GetCameraSetting");
            ret.id = id;
            return ret;
        }

        /// <summary>
        /// Builds a notification for "CameraSetting" or a get-response for "GetCameraSetting"; any
        /// other string returns null. Enable, Login, Password, SubPortNo, SubLogin, SubPassword,
        /// LightRuntime, ModelName and presetSpeed go into neither command.
        /// </summary>
        public CommandBase constructData(string type)
        {
            if (type == "CameraSetting")
            {
                NotifyCameraSetting data = new NotifyCameraSetting();
                data.name = this.Name;
                data.ip_addr = this.IpAddress;
                data.PortNo = this.PortNo;

                data.sub_name = this.SubName;
                data.sub_ip_addr = this.SubIpAddress;

                data.camera_type = this.CameraType;
                data.frame = this.Frame;
                data.image_path = this.ImagePath;

                data.zoom = this.MaxZoom;

                data.height = this.PositionHeight;
                data.distance = this.PositionDistance;
                data.angle = this.PositionAngle;
                // The bools go out as UInt16 flags, so {true, false, true} becomes {1, 0, 1} in a
                // new array.
                data.angle_mode = new UInt16[this.AngleMode.Count()];
                for (int i = 0; i < this.AngleMode.Count(); i++)
                {
                    data.angle_mode[i] = (UInt16)(this.AngleMode[i] ? 1 : 0);
                }
                // angle_zoom, and detect_area below, share this instance's arrays rather than
                // copies. A later SetAngleZoom or SetDetectArea therefore also changes a command
                // already built.
                data.angle_zoom = this.AngleZoom;

                data.detection = this.Detection;
                data.lost = this.Lost;
                data.lost_action_wait_sec = this.LostActionWaitSec;
                data.auto_start = (UInt16)(this.AutoStart ? 1 : 0);
                data.sensitivity = this.Sensitivity;
                data.template_matching_level = this.TemplateMatchingLevel;

                // The disable area goes out as a new four-int array in x, y, width, height order.
                data.disable_area = new int[] {
                    this.DisableArea.area_x,
                    this.DisableArea.area_y,
                    this.DisableArea.area_width,
                    this.DisableArea.area_height
                };

                data.detect_area = this.DetectArea;

                data.scene_file_name = this.SceneFileName;
                data.face_recognition_id = this.FaceRecognitionID;
                data.preset_id = this.PresetID;
                data.target_speed = this.TargetSpeed;
                data.preset_color = this.PresetColor;
                data.image_capture_type = this.ImageCaptureType;
				data.sdi_channel_no = this.SdiChannelNo;
				
                return data;
            }
            else if (type == "GetCameraSetting")
            {
                ResponseGetCameraSetting data = new ResponseGetCameraSetting(true);
                data.name = this.Name;
                data.ip_addr = this.IpAddress;
                data.PortNo = this.PortNo;

                data.sub_name = this.SubName;
                // This branch maps the same fields in the same way as the notification branch, so
                // a change to one needs the same change here.
                data.sub_ip_addr = this.SubIpAddress;

                data.camera_type = this.CameraType;
                data.frame = this.Frame;
                data.image_path = this.ImagePath;

                data.zoom = this.MaxZoom;

                data.height = this.PositionHeight;
                data.distance = this.PositionDistance;
                data.angle = this.PositionAngle;
                data.angle_mode = new UInt16[this.AngleMode.Count()];
                for (int i = 0; i < this.AngleMode.Count(); i++)
                {
                    data.angle_mode[i] = (UInt16)(this.AngleMode[i] ? 1 : 0);
                }
                data.angle_zoom = this.AngleZoom;

                data.detection = this.Detection;
                data.lost = this.Lost;
                data.lost_action_wait_sec = this.LostActionWaitSec;
                data.auto_start = (UInt16)(this.AutoStart ? 1 : 0);
                data.sensitivity = this.Sensitivity;
                data.template_matching_level = this.TemplateMatchingLevel;

                data.disable_area = new int[] {
                    this.DisableArea.area_x,
                    this.DisableArea.area_y,
                    this.DisableArea.area_width,
                    this.DisableArea.area_height
                };

                // Shares the DetectArea array, as in the notification branch.
                data.detect_area = this.DetectArea;

                data.scene_file_name = this.SceneFileName;
                data.face_recognition_id = this.FaceRecognitionID;
                data.preset_id = this.PresetID;
                data.target_speed = this.TargetSpeed;
                data.preset_color = this.PresetColor;
                data.image_capture_type = this.ImageCaptureType;
				data.sdi_channel_no = this.SdiChannelNo;
				
                return data;
            }
            return null;
        }
        /// <summary>
        /// Compares exactly the fields that constructData sends, skipping the same nine that it
        /// leaves out. The input must be non-null.
        /// </summary>
        public bool CheckValues(CameraSetting input)
        {
            // カメラ名
            if (this.Name != input.Name) return false;

            // IPアドレス
            if (this.IpAddress != input.IpAddress) return false;

            // ポート番号
            if (this.PortNo != input.PortNo) return false;

            // サブ名称
            if (this.SubName != input.SubName) return false;

            // ｻﾌﾞIPｱﾄﾞﾚｽ
            if (this.SubIpAddress != input.SubIpAddress) return false;

            // カメラ種別
            if (Convert.ToString(this.CameraType) != Convert.ToString(input.CameraType)) return false;

            // 画像パス
            if (this.ImagePath != input.ImagePath) return false;

            // フレーム
            if (Convert.ToString(this.Frame) != Convert.ToString(input.Frame)) return false;

            // 最大Zoom値
            if (this.MaxZoom != input.MaxZoom) return false;

            // カメラ座標高さ
            if (this.PositionHeight != input.PositionHeight) return false;

            // カメラ座標距離
            if (this.PositionDistance != input.PositionDistance) return false;

            // カメラアングル値
            if (this.PositionAngle != input.PositionAngle) return false;

            // ターゲットスピード
            if (this.TargetSpeed != input.TargetSpeed) return false;

            // プリセットパターン色
            if (this.PresetColor != input.PresetColor) return false;

            // カメラアングルズーム値
            for (int i = 0; i < this.AngleZoom.Length; i++)
            {
                // Each array loop runs over this instance's length. An input array shorter than
                // that throws IndexOutOfRangeException.
                if (this.AngleZoom[i] != input.AngleZoom[i]) return false;
            }

            // アングル制限数
            for (int i = 0; i < this.AngleMode.Length; i++)
            {
                // Compares the stored bools, so codes given to SetAngleMode matter only after it
                // has turned them into true or false.
                if(this.AngleMode[i] != input.AngleMode[i]) return false;
            }

            // 検出方式
            if (this.Detection != input.Detection) return false;

            // ロスト方式
            if (this.Lost != input.Lost) return false;

            // ロスト後動作待ち時間
            if (this.LostActionWaitSec != input.LostActionWaitSec) return false;

            // 自動開始
            if (this.AutoStart != input.AutoStart) return false;

            // 感度レベル
            if (this.Sensitivity != input.Sensitivity) return false;

            // テンプレートマッチレベル
            if (this.TemplateMatchingLevel != input.TemplateMatchingLevel) return false;

            // 無効エリア
            if (this.DisableArea.area_x != input.DisableArea.area_x ||
                this.DisableArea.area_y != input.DisableArea.area_y ||
                this.DisableArea.area_width != input.DisableArea.area_width ||
                this.DisableArea.area_height != input.DisableArea.area_height)
            {
                return false;
            }

            // 検出エリア
            for (int i = 0; i < this.DetectArea.Length; i++)
            {
                // Both DetectArea arrays are compared position by position over this instance's
                // two entries.
                if (this.DetectArea[i] != input.DetectArea[i]) return false;
            }

            // シーンファイル名称
            if (this.SceneFileName != input.SceneFileName) return false;

            // 顔認識ID
            if (Convert.ToInt32(this.FaceRecognitionID) != Convert.ToInt32(input.FaceRecognitionID)) return false;

            // プリセットID
            if (Convert.ToInt32(this.PresetID) != Convert.ToInt32(input.PresetID)) return false;

            // 画像取得方式
            if (this.ImageCaptureType != input.ImageCaptureType) return false;

			// SDIチャンネル
            if (this.SdiChannelNo != input.SdiChannelNo) return false;

            return true;
        }
    }
}

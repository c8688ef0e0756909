/*
 * Abstract base for tracked cameras: subclasses supply initialization, status and setting updates
 * and the connection flag, while this class holds the shared camera objects. GetTempCameraSetting
 * builds a CameraSetting from a calibration button request and fills defaults for missing fields.
 * CheckCamera decides reachability with a reply check on the IP address first and the camera's PTZ
 * CGI second, and clears IsInitialized when both fail. The static helpers fetch a JPEG snapshot
 * with its size and unpack count-prefixed capability arrays for subclasses.
 */
using System;
using System.Collections.Generic;
using TrackingControl.Common;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Common.Helper;
using CACSDK;
using System.Net;
using System.IO;
using System.Drawing;

namespace TrackingControl.Device
{
    public abstract class Device
    {
        public ushort ID = 0;
        /// <summary>
        /// Used as a flag: CheckCamera resets it to 0 when the camera cannot be reached.
        /// </summary>
        public ushort IsInitialized = 0;

        /// <summary>
        /// Values of Camera.GetState(): 1 lost, 2 detection, 3 other.
        /// </summary>
        public enum deviceStatus
        {
            DEVICE_STATUS_ERROR = 1,
            DEVICE_STATUS_TRACKING_ON = 2,
            DEVICE_STATUS_TRACKING_OFF = 3
        }

        //Instance
        public PTZCamera PtzCamera;
        public CameraStatus Status;
        public CameraSetting Setting;
        public CalibrationMarketsData marketsData;
        public abstract void InitCamera();
        public abstract void DeleteCamera();
        public abstract int UpdateCameraStatus();
        public abstract int UpdateCameraSetting(CameraSetting update, ImageNotifyTimer timerImg);
        public abstract bool GetConnected();

        public static CameraSetting GetTempCameraSetting(RequestCalibrationBtnClick cmd)
        {
            CameraSetting TempSetting = new CameraSetting();

            // Missing arrays get defaults: angle modes all 1 (enabled), zooms all 0 and a detect
            // area of {0, 360}.
            ushort[] angleMode = cmd.angle_mode != null ? cmd.angle_mode : new ushort[] { 1, 1, 1 };
            ushort[] angleZoom = cmd.angle_zoom != null ? cmd.angle_zoom : new ushort[] { 0, 0, 0 };
            int[] detectArea = cmd.detect_area != null ? cmd.detect_area : new int[] {0,360};


            // name, ip_address, login and password are required; a null one throws here and the
            // exception leaves the method.
            TempSetting.Name = (cmd.name).ToString();
            TempSetting.IpAddress = (cmd.ip_address).ToString();
            // Convert.ToUInt16 throws OverflowException for a negative value or one above 65535,
            // for example a port_no of -1.
            TempSetting.PortNo = Convert.ToUInt16(cmd.port_no);
            TempSetting.Login = (cmd.login).ToString();
            TempSetting.Password = (cmd.password).ToString();
            TempSetting.SetFrame(cmd.frame);

            //Sub
            if (cmd.sub_name == null)
            {
                // Without a sub camera the sub fields are cleared, with an empty address and port
                // -1.
                TempSetting.SubName = null;
                TempSetting.SubIpAddress = "";
                TempSetting.SubPortNo = -1;
                TempSetting.SubLogin = null;
                TempSetting.SubPassword = null;

            }
            else
            {
                TempSetting.SubName = (cmd.sub_name).ToString();
                TempSetting.SubIpAddress = (cmd.sub_ip_address).ToString();
                // Only sub_name is checked, so when it is set the other sub fields must be
                // non-null as well.
                TempSetting.SubPortNo = Convert.ToUInt16(cmd.sub_port_no);
                TempSetting.SubLogin = (cmd.sub_login).ToString();
                TempSetting.SubPassword = (cmd.sub_password).ToString();
            }

            // A camera_type that arrives as DBNull is stored as null, not as the DBNull object.
            if (DBNull.Value.Equals(cmd.camera_type))
            {
                TempSetting.CameraType = null;
            }
            else
            {
                TempSetting.CameraType = cmd.camera_type;
            }


            TempSetting.MaxZoom = Convert.ToUInt16(cmd.zoom);
            TempSetting.PositionHeight = Convert.ToUInt16(cmd.height);
            TempSetting.PositionDistance = Convert.ToUInt16(cmd.distance);

            TempSetting.PositionAngle = Convert.ToInt16(cmd.angle);
            // Each request array is copied by index into the setting's arrays, which must be at
            // least as long as the request's. A mode of 1 maps to true, and any other value maps
            // to false.
            for (int i = 0; i < angleMode.Length; i++) TempSetting.AngleMode[i] = (angleMode[i] == 1) ? true : false;
            for (int i = 0; i < angleZoom.Length; i++) TempSetting.AngleZoom[i] = Convert.ToUInt16(angleZoom[i]);

            TempSetting.Detection = cmd.detection == null ? "auto" : (cmd.detection).ToString();
            TempSetting.Lost = cmd.lost == null ? "none" : (cmd.lost).ToString();
            TempSetting.LostActionWaitSec = Convert.ToUInt16(cmd.lost_action_wait_sec);
            // Only exactly 1 enables auto start; 0, 2 or any other value leaves it off.
            TempSetting.AutoStart = (Convert.ToUInt16(cmd.auto_start)==1)?true:false;

            TempSetting.Sensitivity = Convert.ToUInt16(cmd.sensitivity);
            TempSetting.TemplateMatchingLevel = Convert.ToUInt16(cmd.template_matching_level);
            // The request carries no disable area, so it is reset to an empty rectangle at 0,0.
            TempSetting.DisableArea.area_x = 0;
            TempSetting.DisableArea.area_y = 0;
            TempSetting.DisableArea.area_width = 0;
            TempSetting.DisableArea.area_height = 0;
            TempSetting.DetectArea = detectArea;
            TempSetting.SceneFileName = (cmd.scene_file_name == null) ? ""  : (cmd.scene_file_name).ToString();

            // Face recognition and preset links are cleared, and the setting is enabled.
            TempSetting.FaceRecognitionID = null;
            TempSetting.PresetID = null;
            TempSetting.Enable = true;

            return TempSetting;

        }

        public bool PingCheck()
        {
            try
            {
                // An empty address is forced into the catch, so it is logged and reported as
                // unreachable without a reply check.
                if (Setting.IpAddress == "")
                {
                    throw new NullReferenceException();
                }

                return cmnUtilities.CheckReplyFromIPServer(Setting.IpAddress);

            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PingCheck" + ex.Message, Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                return false;
            }
        }

        public bool CgiCheck()
        {
            bool ret = false;
            HttpWebRequest request = null;
            // Queries the PTZ CGI with #O (%23 is the URL-encoded '#'). A 200 reply within the
            // timeout counts as reachable whatever the body says, and other statuses return false.
            string url = "http://" + Setting.IpAddress + ":" + Setting.PortNo + "/cgi-bin/aw_ptz?cmd=%23O&res=1";
            HttpWebResponse response = null;
            try
            {
                System.GC.Collect();
                NetworkCredential myNetworkCredential = new NetworkCredential(Setting.Login, Setting.Password);
                request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Credentials = myNetworkCredential;
                request.Method = "GET";
                // 300 ms, so an unreachable camera fails quickly.
                request.Timeout = 300;
                response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("CgiCheck" + ex.Message, Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                ret = false;
            }
            finally
            {
                // Response and request are released in finally, so a failed or timed-out check
                // does not hold a connection.
                if (response != null) response.Close();
                if (request != null) request.Abort();
            }
            return ret;
        }

        /// <summary>
        /// Fetches the camera's current JPEG (the same request as SnapshotControl's normal
        /// thumbnail) and its size. Returns null on any failure.
        /// </summary>
        protected static byte[] GetCameraImage(string ip, int port, string login, string password, out ushort width, out ushort height)
        {
            // Both sizes stay at ushort.MaxValue when the fetch or the decode fails, alongside the
            // null result.
            width = ushort.MaxValue;
            height = ushort.MaxValue;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/cgi-bin/camera?resolution=640");
                request.Credentials = new NetworkCredential(login, password);
                request.Method = "GET";
                request.Timeout = TrackingControl.Properties.Settings.Default.ThumbnailTimeout;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (MemoryStream ms = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(ms);
                    // The bytes are decoded only to read the dimensions. The returned array is the
                    // raw downloaded data, because ToArray ignores the stream position.
                    using (Image image = Image.FromStream(ms))
                    {
                        width = (ushort)image.Width;
                        height = (ushort)image.Height;
                    }
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("GetCameraImage" + ex.Message, Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                return null;
            }
        }

        /// <summary>
        /// Capability list of a CamCmdGet*Capability call: the library writes the count of supported
        /// values, then the values. null when the call failed.
        /// </summary>
        protected static List<int> ToCapabilityList(int ret, int[] list, string name)
        {
            // A non-zero ret is a library error code. It is logged and null is returned, so
            // callers must tell null apart from an empty list.
            if (ret != 0)
            {
                CommonHelper.RecLog(name + " is Failed:" + ret, (ushort)LogLevel.ERROR);
                return null;
            }
            List<int> values = new List<int>();
            // Example: ret 0 with list {3, 10, 20, 30, 0} gives [10, 20, 30]. With {5, 1, 2} the
            // bound on list.Length stops at [1, 2], and a count of 0 gives an empty list. list
            // must hold at least one element.
            for (int i = 1; i <= list[0] && i < list.Length; i++)
            {
                values.Add(list[i]);
            }
            return values;
        }

        public bool CheckCamera()
        {
            //PingCheck
            if (PingCheck())
            {
                // The CGI check runs only when the reply check fails, so a camera answering the
                // first check counts as reachable even if its web server is down.
                return true;
            }
            else if (CgiCheck())
            {
                return true;
            }
            else
            {
                // This method never sets the flag back to 1 on a later successful check.
                IsInitialized = 0;
                return false;
            }
        }
    }
}

/*
 * Links a joystick, identified by name, product id and USB number, to a camera id with a zoom
 * control setting. An instance is built empty, from values, or from a database row.
 */
using System;
using System.Data.Common;

namespace TrackingControl.Common.Model.Camera
{
    public class MJoystickCamera
    {
        public string Id;				                // ID
        public int ZoomControl;                 // ズーム操作定義
        public string JoystickName;             // ジョイスティック名称
        public string JoystickId;               // プロダクトID
        public string UsbNumber;                // USB番号
        public int CameraId;                    // カメラID
        
        /// <summary>
        /// CameraId starts at -1 and ZoomControl at 0, and the string fields start null.
        /// </summary>
        public MJoystickCamera()
        {
            Id = null;
            ZoomControl = 0;
            JoystickName = null;
            JoystickId = null;
            UsbNumber = null;
            CameraId = -1;
        }

        public MJoystickCamera(string id, int zoomControl, string joystickName, 
            string joystickId, string usbNumber, int cameraId)
        {
            this.Id = id;
            this.ZoomControl = zoomControl;
            this.JoystickName = joystickName;
            this.JoystickId = joystickId;
            this.UsbNumber = usbNumber;
            this.CameraId = cameraId;
        }

		// データベース用
		public MJoystickCamera(DbDataReader dataReader)
		{
			// zoom_control and m_camera_id must hold numbers, or Convert.ToInt32 throws. The text
			// columns, including the id, turn DBNull into empty strings.
			this.Id = dataReader["m_camera_joystick_id"].ToString();
            this.ZoomControl = (Convert.ToInt32(dataReader["zoom_control"]));
			this.JoystickName = dataReader["joystick_name"].ToString();
			this.JoystickId = dataReader["joystick_id"].ToString();
			this.UsbNumber = dataReader["usb_number"].ToString();
			this.CameraId = Convert.ToInt32(dataReader["m_camera_id"]);
		}
    }
}

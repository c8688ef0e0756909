/*
 * Describes one camera as stored in the database, on top of the id, name, address and port fields
 * from MDevice. It adds credentials, sub-device details, type, frame, zoom, height and distance,
 * and three angle modes and zooms. It also holds two MThumnailImage fields, a preset color, a
 * capture type and an SDI channel. It is built empty, from a database row, or from values. In the
 * value form, port, height and distance arrive as text and are converted, and port text "null"
 * falls back to 4352.
 */
using System;
using TrackingControl.Common.Model.Projector;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Helper;
using System.Data.Common;

namespace TrackingControl.Common.Model.Camera
{
    public class MCamera : MDevice
    {
        public string login;
        public string password;
        public string sub_name;
        public string sub_ip_address;
        public object sub_port_no;
        public string sub_login;
        public string sub_password;
        public int camera_type;
        public string image_path;
        public string frame;
        public UInt16 zoom;
        public int height;
        public int distance;
        public UInt16[] angle_mode;
        public UInt16[] angle_zoom;

		public MThumnailImage thumnail_image;

        public MThumnailImage main_thumnail_image;
        public string preset_color;

        public int image_capture_type;

		public int sdi_channel_no;

        /// <summary>
        /// angle_mode and angle_zoom stay null, and the sub, type, frame and image fields keep
        /// their language defaults. Code reading an instance built this way must allow for null.
        /// </summary>
        public MCamera()
        {
            this.id = 0;
            this.name = null;
            this.ip_address = null;
            this.login = null;
            this.password = null;
            this.zoom = 0;
            this.height = 0;
            this.distance = 0;
            this.angle_mode = null;
            this.angle_zoom = null;
        }

        /// <summary>
        /// Every column must exist in the row. port_no may be DBNull and then becomes null. The
        /// numeric columns and the two angle columns throw InvalidCastException on DBNull, while
        /// columns read through ToString give an empty string.
        /// </summary>
        public MCamera(DbDataReader dataReader)
        {
            // データベース用
            this.id = (Convert.ToInt32(dataReader["m_camera_id"]));
            this.name = (dataReader["name"].ToString());
            this.ip_address = (dataReader["ip_address"].ToString());
            if (DBNull.Value.Equals(dataReader["port_no"]))
            {
                this.port_no = null;
            }
            else
            {
                this.port_no = Convert.ToInt32(dataReader["port_no"]);
            }
            this.login = (dataReader["login"].ToString());
            this.password = (dataReader["password"].ToString());

            this.zoom = (Convert.ToUInt16(dataReader["zoom"]));
            this.height = (Convert.ToInt32(dataReader["height"]));
            this.distance = (Convert.ToInt32(dataReader["distance"]));
            // Parsed values fill the slots from index 0, and missing slots stay 65535, so a column
            // yielding {1, 0} gives {1, 0, 65535}. More than three values throw
            // IndexOutOfRangeException. Convert.ToUInt16 throws OverflowException for negative
            // values or values above 65535.
            int[] stored = CommonHelper.ArrStr2Array((string)dataReader["angle_mode"]);
            ushort[] slots = { 65535, 65535, 65535 };
            for (int i = 0; i < stored.Length; i++)
            {
                slots[i] = Convert.ToUInt16(stored[i]);
            }
            this.angle_mode = slots;
            // The local is reused for angle_zoom; a new stored is created first so slots is
            // not overwritten.
            slots = new ushort[] { 65535, 65535, 65535 };
            stored = CommonHelper.ArrStr2Array((string)dataReader["angle_zoom"]);
            for (int i = 0; i < stored.Length; i++)
            {
                slots[i] = Convert.ToUInt16(stored[i]);
            }
            this.angle_zoom = slots;

            this.sub_name = (dataReader["sub_name"].ToString());
            this.sub_ip_address = (dataReader["sub_ip_address"].ToString());
            // sub_port_no keeps the column's text, so a DBNull sub port becomes an empty string
            // rather than null.
            this.sub_port_no = (dataReader["sub_port_no"].ToString());
            this.sub_login = (dataReader["sub_login"].ToString());
            this.sub_password = (dataReader["sub_password"].ToString());
            this.camera_type = (Convert.ToInt32(dataReader["camera_type"]));
            this.image_path = (dataReader["image_path"].ToString());
            this.frame = (dataReader["frame"].ToString());
           
            this.preset_color = (dataReader["preset_color"].ToString());

            this.image_capture_type = (Convert.ToInt32(dataReader["image_capture_type"]));

			this.sdi_channel_no = (Convert.ToInt32(dataReader["sdi_channel_no"]));
        }

        /// <summary>
        /// Port text "null" gives 4352. Any other port, height or distance text must parse as an
        /// int, or Convert.ToInt32 throws FormatException; a null string gives 0. The angle arrays
        /// are stored by reference.
        /// </summary>
        public MCamera(int id, string name, string ip_address, string port_no,
            string login, string password, UInt16 zoom, string height, string distance,
            UInt16[] angle_mode, UInt16[] angle_zoom)
        {
            this.id = id;
            this.name = name;
            this.ip_address = ip_address;
            if (port_no == "null")
            {
                this.port_no = 4352;
            }
            else
            {
                this.port_no = Convert.ToInt32(port_no);
            }
            this.login = login;
            this.password = password;
            this.zoom = zoom;
            this.height = Convert.ToInt32(height);
            this.distance = Convert.ToInt32(distance);
            this.angle_mode = angle_mode;
            this.angle_zoom = angle_zoom;
        }

        /// <summary>
        /// Parses port, height and distance the same way as the constructor above. frame arrives as
        /// a number and is kept as its text, so 0 becomes "0". color fills preset_color, and arrays
        /// and MThumnailImage objects are stored by reference.
        /// </summary>
        public MCamera(int id, string name, int camera_type, string ip_address, string port_no,
            string login, string password, UInt16 frame, UInt16 zoom, string height, string distance,
            UInt16[] angle_mode, UInt16[] angle_zoom, string sub_name, string sub_ip_address, string sub_port_no,
            string sub_login, string sub_password, string image_path, MThumnailImage thumnail_image,
            MThumnailImage main_thumnail_image, string color, int image_capture_type, int sdi_channel_no)
        {
            this.id = id;
            this.name = name;
            this.camera_type = camera_type;
            this.ip_address = ip_address;
            this.preset_color = color;
            if (port_no == "null")
            {
                this.port_no = 4352;
            }
            else
            {
                this.port_no = Convert.ToInt32(port_no);
            }
            this.login = login;
            this.password = password;
            this.frame = frame.ToString();
            this.zoom = zoom;
            this.height = Convert.ToInt32(height);
            this.distance = Convert.ToInt32(distance);
            this.angle_mode = angle_mode;
            this.angle_zoom = angle_zoom;
            this.sub_name = sub_name;
            this.sub_ip_address = sub_ip_address;
            this.sub_port_no = sub_port_no;
            this.sub_login = sub_login;
            this.sub_password = sub_password;
            this.image_path = image_path;
            this.thumnail_image = thumnail_image;
            this.main_thumnail_image = main_thumnail_image;
            this.image_capture_type = image_capture_type;
            this.sdi_channel_no = sdi_channel_no;
        }
    }
}

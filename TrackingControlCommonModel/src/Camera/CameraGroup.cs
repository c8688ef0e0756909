/*
 * Holds one camera group: its id, name, color, position values, icon type, and the camera and
 * category it belongs to. It is built either from a database reader positioned on a row or
 * directly from values. No other logic runs on it.
 */
using System;
using TrackingControl.Common.Helper;
using System.Data.Common;

namespace TrackingControl.Common.Model.Camera
{
    public class CameraGroup
    {
        public UInt16 camera_group_id;
        public string camera_group_name;
        public string camera_group_color;
        public double[] camera_group_position;
        public UInt16 camera_group_icon_type;
        public UInt16 camera_id;
        public UInt16 category_id;

        /// <summary>
        /// Every column must be present and non-null. A DBNull turns into an empty string through
        /// ToString, which Convert.ToUInt16 rejects with FormatException. The string cast of the
        /// position column throws InvalidCastException on DBNull, and any id above 65535 throws
        /// OverflowException.
        /// </summary>
        public CameraGroup(DbDataReader dataReader)
        {
            // データベース用
            this.camera_group_id = (Convert.ToUInt16(dataReader["m_camera_group_id"].ToString()));
            this.camera_group_name = (dataReader["m_camera_group_name"].ToString());
            this.camera_group_color = (dataReader["m_camera_group_color"].ToString());
            this.camera_group_position = CommonHelper.ArrStr2DoubleArray((string)dataReader["m_camera_group_position"]);
            this.camera_group_icon_type = (Convert.ToUInt16(dataReader["m_camera_group_icon_type"]));
            this.camera_id = (Convert.ToUInt16(dataReader["m_camera_id"].ToString()));
            this.category_id = (Convert.ToUInt16(dataReader["m_category_id"].ToString()));
            
        }

        public CameraGroup(UInt16 camera_group_id, string camera_group_name, string camera_group_color,
            UInt16 camera_group_size, double[] camera_group_position, UInt16 camera_group_icon_type, UInt16 camera_id, UInt16 category_id)
        {
            this.camera_group_id = camera_group_id;
            this.camera_group_name = camera_group_name;
            this.camera_group_color = camera_group_color;
            // The position array is kept by reference, so later edits by the caller show up in
            // this group.
            this.camera_group_position = camera_group_position;
            this.camera_group_icon_type = camera_group_icon_type;
            this.camera_id = camera_id;
            this.category_id = category_id;
        }
    }
}

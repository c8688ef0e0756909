/*
 * Request for command "EditCameraGroup" that describes one camera group's id, name, color, size,
 * position and icon type, plus m_camera_id and m_category_id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラグループアレンジ編集要求用クラスです。
    /// </summary>
    public class RequestEditCameraGroup : CommandBase
    {
        public string method;
        public ushort camera_group_id;
		public string camera_group_name;
		public string camera_group_color;
        public ushort camera_group_size;
		/// <summary>
		/// camera_group_position is a double array whose length is not fixed by this class.
		/// </summary>
		public double[] camera_group_position;
        public ushort camera_group_icon_type;
        public ushort  m_camera_id;
        public ushort  m_category_id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditCameraGroup()
        {
            type = "request";
            command = "EditCameraGroup";

            method = null;
            // Every ushort field starts at ushort.MaxValue (65535) and every reference field
            // starts at null, so a fresh instance carries no group data.
            camera_group_id  = ushort.MaxValue;
            camera_group_name  = null;
            camera_group_color = null;
            camera_group_size  = ushort.MaxValue;
            camera_group_position   = null;
            camera_group_icon_type  = ushort.MaxValue;
            m_camera_id = ushort.MaxValue;
            m_category_id = ushort.MaxValue;
        }
    }
}

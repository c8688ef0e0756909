/*
 * Camera edit request for command "EditCamera" that carries a method string plus the camera's id,
 * name, ip_address, port_no, login, password, zoom, height, distance and the two ushort arrays
 * angle_mode and angle_zoom.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラ編集要求用クラスです。
    /// </summary>
    public class RequestEditCamera : CommandBase
    {
        public string method;
        /// <summary>
        /// id is typed object, so it can be left null.
        /// </summary>
        public object id;
        public string name;
        public string ip_address;
        public int port_no;
        public string login;
        public string password;
        public ushort zoom;
        public ushort height;
        public ushort distance;
        public ushort[] angle_mode;
        public ushort[] angle_zoom;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditCamera()
        {
            type = "request";
            command = "EditCamera";
            method = null;
            id = null; ;
            name = null;
            ip_address = null;
            // Numeric fields cannot be null, so port_no starts at int.MaxValue (2147483647) and
            // zoom, height and distance start at ushort.MaxValue (65535).
            port_no = int.MaxValue;
            login = null;
            password = null;
            zoom = ushort.MaxValue;
            height = ushort.MaxValue;
            distance = ushort.MaxValue;
            angle_mode = null;
            angle_zoom = null;
        }
    }
}

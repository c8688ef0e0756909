/*
 * Request message that adds, edits or removes one camera, as chosen by method. It carries the main
 * and sub connection data, geometry, angle settings, the image capture choice and two thumbnails.
 * The constructor sets type and command and starts every reference field at null, leaving value
 * fields at zero.
 */
using TrackingControl.Common.Model.Projector;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     Request to add, edit or remove a device with all its camera fields.
    /// </summary>
    public class RequestEditValnoLinCamera : CommandBase
    {
        public string method;
        /// <summary>
        /// Typed object, so it can stay null, as the constructor leaves it; the same holds for
        /// port_no and sub_port_no.
        /// </summary>
        public object id;
        public string name;
        public int camera_type;
        public string ip_address;
        public object port_no;
        public string login;
        public string password;
        public ushort frame;
        public ushort zoom;
        public ushort height;
        public ushort distance;
        public ushort[] angle_mode;
        public ushort[] angle_zoom;
        public string sub_name;
        public string sub_ip_address;
        public object sub_port_no;
        public string sub_login;
        public string sub_password;
        public string image_path;
        public MThumnailImage thumnail_image;
        public MThumnailImage main_thumnail_image;
        public string preset_color;
        /// <summary>
        /// image_capture_type, sdi_channel_no, frame and the geometry fields are value types and
        /// start at zero, because the constructor does not set them.
        /// </summary>
        public int image_capture_type;
        public int sdi_channel_no;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public RequestEditValnoLinCamera()
        {
            type = "request";
            command = "EditValnoLinCamera";
            method = null;
            id = null;
            name = null;
            ip_address = null;
            // A null port is stored as the MCamera default port.
            port_no = null;
            login = null;
            password = null;
            angle_mode = null;
            angle_zoom = null;
            sub_name = null;
            sub_ip_address = null;
            sub_port_no = null;
            sub_login = null;
            sub_password = null;
            image_path = null;
            thumnail_image = null;
            main_thumnail_image = null;
            preset_color = null;
        }
    }
}

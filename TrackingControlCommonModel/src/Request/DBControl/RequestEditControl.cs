/*
 * Request for command "EditControl" that carries a method, an id, a host name, a port number and a
 * description.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     コントール編集要求用クラスです。
    /// </summary>
    public class RequestEditControl : CommandBase
    {
        public string method;
        public object id;
        public string host_name;
        public int port_no;
        public string description;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditControl()
        {
            type = "request";
            command = "EditControl";
            method = null;
            id = null;
            host_name = null;
            // port_no defaults to int.MaxValue (2147483647), since an int field cannot start as
            // null the way the string fields do.
            port_no = int.MaxValue;
            description = null;
        }
    }
}

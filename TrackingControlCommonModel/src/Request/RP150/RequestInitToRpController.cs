/*
 * Request for command "InitToRpController" that gives an ip_address, an http_port, a rcv_port and
 * a connect_flag.
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　接続先設定要求用クラスです。
    /// </summary>
    public class RequestInitToRpController : CommandBase
    {
        public string ip_address;
        public int http_port;
        public int rcv_port;
        public int connect_flag;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestInitToRpController()
        {
            type = "request";
            command = "InitToRpController";

            // ip_address starts as an empty string, not null, and the three ints start at
            // int.MaxValue (2147483647).
            ip_address = string.Empty;
            http_port = int.MaxValue;
            rcv_port = int.MaxValue;
            connect_flag = int.MaxValue;
        }
    }
}

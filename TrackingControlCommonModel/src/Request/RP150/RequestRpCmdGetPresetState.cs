/*
 * Request with the same four fields as RequestInitToRpController and the same command string,
 * "InitToRpController".
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　プリセット状態取得リクエスト用クラスです。
    /// </summary>
    public class RequestRpCmdGetPresetState : CommandBase
    {
        public string ip_address;
        public int http_port;
        public int rcv_port;
        public int connect_flag;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRpCmdGetPresetState()
        {
            // The constructor sets only type and command, so the fields keep the C# defaults: null
            // for ip_address and 0 for each int.
            type    = "request";
            command = "InitToRpController";
        }
    }
}

/*
 * Request with no payload whose command string is "RpCmdSelectCamera"; it carries only type and
 * command.
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　カメラ選択リクエスト用クラスです。
    /// </summary>
    public class RequestRpCmdGetStatus : CommandBase
    {
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRpCmdGetStatus()
        {
            type    = "request";
            command = "RpCmdSelectCamera";
        }
    }
}

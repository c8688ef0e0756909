/*
 * Request for command "RpCmdSetPowerMode" that carries the power state as an int.
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　電源_入切リクエスト用クラスです。
    /// </summary>
    public class RequestRpCmdSetPowerMode : CommandBase
    {
        public int powerStatus;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRpCmdSetPowerMode()
        {
            type    = "request";
            command = "RpCmdSetPowerMode";

            // powerStatus defaults to int.MaxValue (2147483647) until assigned.
            powerStatus = int.MaxValue;
        }
    }
}

/*
 * Request for command "RpCmdGetRpStatusPosition" that carries a double index.
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　ズーム位置取得要求用クラスです。
    /// </summary>
    public class RequestRpCmdGetZoomPosition : CommandBase
    {
        public double index;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRpCmdGetZoomPosition()
        {
            type    = "request";
            command = "RpCmdGetRpStatusPosition";

            // int.MaxValue is widened to double, so index starts at 2147483647.0.
            index = int.MaxValue;
        }
    }
}

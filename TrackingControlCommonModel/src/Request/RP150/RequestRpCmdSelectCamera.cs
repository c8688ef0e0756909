/*
 * Request for command "RpCmdSelectCamera" that chooses a camera by an int index.
 */
namespace TrackingControl.Common.Model.Request.RP150
{
    /// <summary>
    ///     RP150置物台　カメラ選択リクエスト用クラスです。
    /// </summary>
    public class RequestRpCmdSelectCamera : CommandBase
    {
        public int index;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestRpCmdSelectCamera()
        {
            type    = "request";
            command = "RpCmdSelectCamera";

            // index defaults to int.MaxValue (2147483647) until assigned.
            index = int.MaxValue;
        }
    }
}

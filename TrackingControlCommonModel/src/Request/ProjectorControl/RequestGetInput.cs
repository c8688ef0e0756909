/*
 * Request for command "GetInput" that names one device by a ushort id.
 */
namespace TrackingControl.Common.Model.Request.ProjectorControl
{
    /// <summary>
    ///     プロジェクタ入力ソース取得要求用クラスです。
    /// </summary>
    public class RequestGetInput : CommandBase
    {
        public ushort id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetInput()
        {
            type = "request";
            command = "GetInput";

            // id defaults to ushort.MaxValue (65535) until assigned.
            id = ushort.MaxValue;
        }
    }
}

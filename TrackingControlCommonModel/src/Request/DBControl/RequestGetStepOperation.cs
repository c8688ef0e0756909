/*
 * Request for command "GetStepOperation" with no payload of its own beyond type and command.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ステップ機能制御要求用クラスです。
    /// </summary>
    public class RequestGetStepOperation : CommandBase
    {
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetStepOperation()
        {
            type    = "request";
            command = "GetStepOperation";
        }
    }
}

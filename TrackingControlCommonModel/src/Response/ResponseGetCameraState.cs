/*
 * Response for "GetCameraState" that reuses NotifyCameraState and adds an ack or nack value.
 */
using TrackingControl.Common.Model.Notify;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ状態取得応答用クラスです。
    /// </summary>
    public class ResponseGetCameraState : NotifyCameraState
    {
        public string value;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetCameraState(bool val)
        {
            // type is assigned "response" in the body, after the base constructor, so this value
            // is the one that holds.
            type = "response";
            command = "GetCameraState";
            value = val ? "ack" : "nack" ;
        }
    }
}

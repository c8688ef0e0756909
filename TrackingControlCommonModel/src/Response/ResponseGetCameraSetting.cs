/*
 * Response for "GetCameraSetting" built on NotifyCameraSetting; it adds a value field that holds
 * ack or nack.
 */
using TrackingControl.Common.Model.Notify;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ設定取得応答用クラスです。
    /// </summary>
    public class ResponseGetCameraSetting : NotifyCameraSetting
    {
        public string value;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetCameraSetting(bool val)
        {
            // type is set to "response" in the constructor body, so it does not depend on what the
            // NotifyCameraSetting base sets.
            type = "response";
            command = "GetCameraSetting";
            value = val ? "ack" : "nack" ;
        }
    }
}

/*
 * Response with the lower-case command "getconfinfo", built on NotifyHdvcConfInfo, that adds an
 * ack or nack value.
 */
using TrackingControl.Common.Model.Notify;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     会議情報取得応答用クラスです。
    /// </summary>
    public class ResponseGetConfInfo : NotifyHdvcConfInfo
    {
        public string value;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetConfInfo(bool val)
        {
            // type is set in the body after the base constructor has run, so the response always
            // reports "response".
            type  = "response";
            command = "getconfinfo";
            this.value = val ? "ack" : "nack" ;
        }
    }
}

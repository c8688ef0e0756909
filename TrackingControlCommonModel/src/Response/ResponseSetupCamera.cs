namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ設定応答用クラスです。
    /// </summary>
    public class ResponseSetupCamera : ResponseCommand
    {
        /// <summary>
        /// Error kind string; meaningful when value is nack.
        /// </summary>
        public string errType;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseSetupCamera(bool val, string errType)
        {
            command = "SetupCamera";
            value = val ? "ack" : "nack" ;
            this.errType = errType;
        }
    }
}

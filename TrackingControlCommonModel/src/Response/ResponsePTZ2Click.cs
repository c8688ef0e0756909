namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     Ptz2Click応答用クラスです。
    /// </summary>
    public class ResponsePTZ2Click : ResponseCommand
    {
        /// <summary>
        /// Zoom value reported after the two-click PTZ action.
        /// </summary>
        public double zoomValue;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="zoomValue"> ズーム値です。 </param>
        public ResponsePTZ2Click(bool val, double zoomValue)
        {
            command   = "Ptz2Click";
            value     = val ? "ack" : "nack" ;
            this.zoomValue = zoomValue;
        }

    }
}

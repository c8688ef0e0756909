namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ストリームパラメータ変更時間取得応答用クラスです。
    /// </summary>
    public class ResponseGetStreamParamDate : ResponseCommand
    {
        /// <summary>
        /// Stream parameter change-time data, returned as a single object.
        /// </summary>
        public MStreamParamDate stream_data;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="data"> ストリームパラメータ変更時間データです。 </param>
        public ResponseGetStreamParamDate(bool val, MStreamParamDate data)
        {
            // Reply for GetStreamParamDate; data may be null on nack.
            command   = "GetStreamParamDate";
            value     = val ? "ack" : "nack" ;
            stream_data = data;
        }

    }
}

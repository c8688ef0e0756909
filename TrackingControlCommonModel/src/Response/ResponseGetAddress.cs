using TrackingControl.Common.Model.Hdvc;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     コントローラアドレス取得応答用クラスです。
    /// </summary>
    public class ResponseGetAddress : ResponseCommand
    {
        /// <summary>
        /// Addresses are returned as an array; null is allowed on nack.
        /// </summary>
        public MAddressData[] data_list;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="list"> テーブルデータの配列。 </param>
        public ResponseGetAddress(bool val, MAddressData[] list)
        {
            // Lower-case "getaddress" matches the request's command string exactly.
            command = "getaddress";
            value   = val ? "ack" : "nack" ;
            data_list = list;
        }

    }
}

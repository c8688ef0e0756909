namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetCategoryCameraList応答用クラスです。
    /// </summary>
    public class ResponseGetCategoryCameraList : ResponseCommand
    {
        /// <summary>
        /// Camera ids as ushort, the same width used for ids in requests.
        /// </summary>
        public ushort[] data_list;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="list"> カメラリストの配列。 </param>
        public ResponseGetCategoryCameraList(bool val, ushort[] list)
        {
            // Reply for GetCategoryCameraList; the list may be null on nack.
            command = "GetCategoryCameraList";
            value = val ? "ack" : "nack";
            data_list = list;
        }

    }
}

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ分類取得応答用クラスです。
    /// </summary>
    public class ResponseGetCategory : ResponseCommand
    {
        public Camera.MCameraCategory[] data_list;
        /// <summary>
        /// Page number is returned alongside the list for client paging.
        /// </summary>
        public int page_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="list"> カメラ分類の配列。 </param>
        public ResponseGetCategory(bool val, Camera.MCameraCategory[] list, int page)
        {
            // Reply for GetCategory; list may be null when value is nack.
            command = "GetCategory";
            value = val ? "ack" : "nack";
            data_list = list;
            page_num = page;
        }

    }
}

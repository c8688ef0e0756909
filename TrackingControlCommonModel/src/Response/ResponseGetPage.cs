namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ページ取得応答用クラスです。
    /// </summary>
    public class ResponseGetPage : ResponseCommand
    {
        /// <summary>
        /// Page replies return only ids, not full records.
        /// </summary>
        public ushort[] id_list;
        public int page_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="list"> テーブルデータの配列。 </param>
        public ResponseGetPage(bool val, ushort[] list, int page)
        {
            // Reply for GetPage; page_num tells the client which page the ids belong to.
            command = "GetPage";
            value = val ? "ack" : "nack";
            id_list = list;
            page_num = page;
        }

    }
}

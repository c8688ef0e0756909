/*
 * Response for "GetControl" that returns an MControl array and a page_num alongside the ack or
 * nack result.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     コントロール取得応答用クラスです。
    /// </summary>
    public class ResponseGetControl : ResponseCommand
    {
        public MControl[] data_list;
        public int page_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="list">テーブルデータ。</param>
        public ResponseGetControl(bool val, MControl[] list, int page)
        {
            command = "GetControl";
            value = val ? "ack" : "nack";
            // list and page are stored as passed, so a null list gives a null data_list.
            data_list = list;
            page_num = page;
        }

    }
}

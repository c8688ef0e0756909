/*
 * Response for "GetUser" that returns MUser entries and a page_num; a parameterless form builds a
 * failure response.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ユーザー取得応答用クラスです。
    /// </summary>
    public class ResponseGetUser : ResponseCommand
    {
        public MUser[] data_list;
        public int page_num;

        /// <summary>
        /// Gives a "nack" response with no data and a page_num of 0.
        /// </summary>
        public ResponseGetUser()
        {
            command = "GetUser";
            value = "nack";
            data_list = null;
            page_num = 0;
        }

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="list">テーブルデータ。</param>
        public ResponseGetUser(bool val, MUser[] list, int page)
        {
            command = "GetUser";
            // The full form maps val to ack or nack and stores list and page as passed.
            value = val ? "ack" : "nack";
            data_list = list;
            page_num = page;
        }

    }
}

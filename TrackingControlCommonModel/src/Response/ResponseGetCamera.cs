/*
 * Response for "GetCamera" that returns an MCamera array and a page_num int alongside the ack or
 * nack result.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ取得応答用クラスです。
    /// </summary>
    public class ResponseGetCamera : ResponseCommand
    {
        public MCamera[] data_list;
        public int page_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="list">テーブルデータ。</param>
        public ResponseGetCamera(bool val, MCamera[] list, int page)
        {
            command = "GetCamera";
            // A val of true gives "ack" and false gives "nack"; type is already "response" from
            // the base constructor.
            value = val ? "ack" : "nack";
            data_list = list;
            page_num = page;
        }

    }
}

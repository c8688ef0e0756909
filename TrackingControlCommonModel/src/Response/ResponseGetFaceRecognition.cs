/*
 * Response for "GetFaceRecognition" that returns MFaceRecognition entries and a page_num with ack
 * or nack.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     顔認識取得応答用クラスです。
    /// </summary>
    public class ResponseGetFaceRecognition : ResponseCommand
    {
        public MFaceRecognition[] data_list;
        public int page_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="list">テーブルデータ。</param>
        public ResponseGetFaceRecognition(bool val, MFaceRecognition[] list, int page)
        {
            command = "GetFaceRecognition";
            // The parameterless base constructor has already set type to "response" and value to
            // "nack"; this line replaces value according to val.
            value = val ? "ack" : "nack";
            data_list = list;
            page_num = page;
        }

    }
}

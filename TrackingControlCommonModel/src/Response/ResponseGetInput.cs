/*
 * Response for "GetInput" that returns an int array of inputs with ack or nack.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     プロジェクタ入力ソース取得応答用クラスです。
    /// </summary>
    public class ResponseGetInput : ResponseCommand
    {
        public int[] input_list;

        public ResponseGetInput(bool val, int[] list)
        {
            command = "GetInput";
            value = val ? "ack" : "nack";

            // list is stored as passed.
            input_list = list;
        }
    }
}

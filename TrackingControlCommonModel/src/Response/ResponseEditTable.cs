namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     テーブル変更応答用クラスです。
    /// </summary>
    public class ResponseEditTable : ResponseCommand
    {
        /// <summary>
        /// Detail text beside ack/nack; the command name comes from the caller so one class serves
        /// several table edits.
        /// </summary>
        public string message;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="cmd"> コマンド名 </param>
        /// <param name="val"> チェック結果 </param>
        /// <param name="mesg"> エラーメッセージ </param>
        public ResponseEditTable(string cmd, bool val, string mesg)
        {
            command = cmd;
            value = val ? "ack" : "nack";
            message = mesg;
        }
    }
}

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     応答用クラスです。
    /// </summary>
    public class ResponseCommand : CommandBase
    {
        /// <summary>
        /// Holds only "ack" or "nack" when set through these constructors.
        /// </summary>
        public string value;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public ResponseCommand()
        {
            type = "response";
            command = "null";
            value = "nack";
        }

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="cmd"> コマンド名 </param>
        /// <param name="val"> チェック結果 </param>
        public ResponseCommand(string cmd, bool val)
        {
            type = "response";
            command = cmd;
            value = val ? "ack" : "nack";
        }
    }
}

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ショートカット設定変更応答用クラスです。
    /// </summary>
    public class ResponseEditShortcut : ResponseCommand
    {
        /// <summary>
        /// Echoes the stored shortcut setting back to the client.
        /// </summary>
        public MShortcut shortcut;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="data">設定データ</param>
        public ResponseEditShortcut(bool val, MShortcut data)
        {
            // Fixed name, so this reply always reports the EditShortcut command.
            command   = "EditShortcut";
            value     = val ? "ack" : "nack" ;
            shortcut  = data;
        }
    }
}

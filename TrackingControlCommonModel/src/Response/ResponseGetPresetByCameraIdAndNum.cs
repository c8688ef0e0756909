namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetPresetByCameraIdAndNum応答用クラスです。
    /// </summary>
    public class ResponseGetPresetByCameraIdAndNum : ResponseCommand
    {
        /// <summary>
        /// Preset data travels as a single string, not a structured object.
        /// </summary>
        public string preset_data;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="data"> プリセットデータ。 </param>
        public ResponseGetPresetByCameraIdAndNum(bool val, string data)
        {
            command = "GetPresetByCameraIdAndNum";
            value = val ? "ack" : "nack";
            preset_data = data;
        }
    }
}

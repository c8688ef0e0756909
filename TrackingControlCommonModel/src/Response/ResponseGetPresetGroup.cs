using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetPresetGroup応答用クラスです。
    /// </summary>
    public class ResponseGetPresetGroup : ResponseCommand
    {
        /// <summary>
        /// Array is stored by reference; null is allowed.
        /// </summary>
        public PresetGroup[] group_data;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="data"> カメラプリセットグループの配列。 </param>
        public ResponseGetPresetGroup(bool val, PresetGroup[] data)
        {
            command = "GetPresetGroup";
            value = val ? "ack" : "nack";
            group_data = data;
        }
    }
}

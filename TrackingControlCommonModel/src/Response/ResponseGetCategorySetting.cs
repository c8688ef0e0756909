/*
 * Response for "GetCategorySetting" that returns one PresetGroupSetting in group_setting alongside
 * the ack or nack result.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetCategorySetting応答用クラスです。
    /// </summary>
    public class ResponseGetCategorySetting : ResponseCommand
    {
        public PresetGroupSetting group_setting;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetCategorySetting(bool val, PresetGroupSetting data)
        {
            command = "GetCategorySetting";
            value = val ? "ack" : "nack";
            // The setting object is stored as passed, so a null argument leaves group_setting
            // null.
            group_setting = data;
        }

    }
}

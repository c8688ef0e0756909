/*
 * Response for "GetGroupPreset" that returns the presets of one group together with that group's
 * id.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetGroupPreset応答用クラスです。
    /// </summary>
    public class ResponseGetGroupPreset : ResponseCommand
    {
        public ushort group_id;
        public PresetGroupPreset[] group_preset;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetGroupPreset(bool val, PresetGroupPreset[] data, ushort groupId)
        {
            command = "GetGroupPreset";
            value = val ? "ack" : "nack";
            // The arguments arrive as data, then groupId, which is the reverse of the field order,
            // so callers pass the array first.
            group_preset = data;
            group_id = groupId;
        }
    }
}

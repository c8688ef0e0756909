/*
 * Response for "GetGroupSetting" that bundles, for one category_id, its PresetGroupSetting, its
 * preset groups and its camera groups with the ack or nack result.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetGroupSetting応答用クラスです。
    /// </summary>
    public class ResponseGetGroupSetting : ResponseCommand
    {
        public ushort category_id;
        public PresetGroupSetting group_setting;
        public PresetGroup[] group_data;
        public CameraGroup[] camera_group_data;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        public ResponseGetGroupSetting(bool val, ushort categoryId, PresetGroupSetting groupSetting, PresetGroup[] groupData, CameraGroup[] cameraGroupData)
        {
            command = "GetGroupSetting";
            value = val ? "ack" : "nack";
            // Each argument is stored as passed, in parameter order categoryId, groupSetting,
            // groupData, cameraGroupData; null arrays stay null.
            category_id = categoryId;
            group_setting = groupSetting;
            group_data = groupData;
            camera_group_data = cameraGroupData;
        }

    }
}

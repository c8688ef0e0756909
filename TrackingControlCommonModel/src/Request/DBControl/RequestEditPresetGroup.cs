/*
 * Request for command "EditPresetGroup" that describes a preset group's id, name, color, size,
 * position, thumbnail and category, together with a typed list of PresetGroupPreset entries in
 * group_preset_data.
 */
using System.Collections.Generic;

using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プリセットグループアレンジ編集要求用クラスです。
    /// </summary>
    public class RequestEditPresetGroup : CommandBase
    {
        public string method;
        public ushort preset_group_id;
		public string preset_group_name;
		public string preset_group_color;
        public ushort preset_group_size;
		public double[] preset_group_position;
        public string preset_group_thumbnail;
        public ushort m_category_id;
        /// <summary>
        /// group_preset_data is a generic List rather than an ArrayList, and it starts null rather
        /// than empty.
        /// </summary>
        public List<PresetGroupPreset> group_preset_data;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditPresetGroup()
        {
            type = "request";
            command = "EditPresetGroup";

            method = null;
            // The ushort fields start at ushort.MaxValue (65535), and the strings, the position
            // array and the list start null.
            preset_group_id  = ushort.MaxValue;
            preset_group_name  = null;
            preset_group_color = null;
            preset_group_size  = ushort.MaxValue;
            preset_group_position   = null;
            preset_group_thumbnail  = null;
            m_category_id = ushort.MaxValue;
            group_preset_data = null;
        }
    }
}

/*
 * Row models for preset groups, the camera presets inside them, group display settings and camera
 * categories. Each can be built from a DbDataReader row or from explicit values. The reader
 * constructors pick columns by name and convert numeric ones through their string form, so a NULL
 * numeric column throws rather than giving a default. Child lists are not read with their parent.
 * presetGroupPreset and camera_id_list start unset and are filled afterwards, camera_id_list
 * through SetCameraID.
 */
using System;
using System.Data.Common;
using TrackingControl.Common.Helper;
using static TrackingControl.Common.Helper.CommonHelper;

namespace TrackingControl.Common.Model.Camera
{
    public class PresetGroup
    {
        public ushort preset_group_id;
        public string preset_group_name;
        public string preset_group_color;
        public double[] preset_group_position;
        public string preset_group_thumbnail;
        public ushort category_id;
        /// <summary>
        /// Neither constructor sets this, so it stays null until the group's camera presets are
        /// attached.
        /// </summary>
        public PresetGroupPreset[] presetGroupPreset;

        public PresetGroup(DbDataReader dataReader)
        {
            // A NULL column turns into "" and throws FormatException, and a value above 65535
            // throws OverflowException.
            preset_group_id = Convert.ToUInt16(dataReader["m_preset_group_id"].ToString());
            preset_group_name = dataReader["m_preset_group_name"].ToString();
            preset_group_color = dataReader["m_preset_group_color"].ToString();
            // The direct (string) cast needs a text column, and DBNull throws
            // InvalidCastException. Text "10.5,20,30.25" gives {10.5, 20, 30.25}, while an empty
            // string throws FormatException.
            preset_group_position = CommonHelper.ArrStr2DoubleArray((string)dataReader["m_preset_group_position"]);
            preset_group_thumbnail = dataReader["m_preset_group_thumbnail"].ToString();
            category_id = Convert.ToUInt16(dataReader["m_category_id"].ToString());
        }
        public PresetGroup(ushort preset_group_id, string preset_group_name,
            string preset_group_color, ushort preset_group_size, double[] preset_group_position,
            string preset_group_thumbnail, ushort category_id)
        {
            this.preset_group_id = preset_group_id;
            this.preset_group_name = preset_group_name;
            this.preset_group_color = preset_group_color;
            this.preset_group_position = preset_group_position;
            this.preset_group_thumbnail = preset_group_thumbnail;
            this.category_id = category_id;
        }
    }

    public class PresetGroupPreset
    {
        public ushort camera_id;
        public ushort preset_index;
        public string camera_name;
        public string preset;

        public PresetGroupPreset()
        {
            // Parameterless instances start with both ids at 0xFFFF (65535, the largest ushort)
            // and both strings empty.
            camera_id = 0XFFFF;
            preset_index = 0XFFFF;
            camera_name = string.Empty;
            preset = string.Empty;
        }
        /// <summary>
        /// Only the two id columns are read, so camera_name and preset stay null here, unlike the
        /// empty strings set by the parameterless constructor.
        /// </summary>
        public PresetGroupPreset(DbDataReader dataReader)
        {
            camera_id = Convert.ToUInt16(dataReader["m_camera_id"].ToString());
            preset_index = Convert.ToUInt16(dataReader["m_preset_index"].ToString());
        }
        public PresetGroupPreset(ushort camera_id, ushort preset_index)
        {
            this.camera_id = camera_id;
            this.preset_index = preset_index;
        }
    }

    public class PresetGroupSetting
    {
        public string group_setting_color;
        public ushort group_setting_size;
        public ushort group_setting_camera_size;
        public string group_backgroud_image;
        public string group_backgroud_image_path;

        public PresetGroupSetting(DbDataReader dataReader)
        {
            // These column names have no m_ prefix, unlike the preset group and preset columns.
            group_setting_color = dataReader["default_color"].ToString();
            group_setting_size = Convert.ToUInt16(dataReader["size"].ToString());
            group_setting_camera_size = Convert.ToUInt16(dataReader["camera_size"].ToString());
            group_backgroud_image = dataReader["background_image"].ToString();
            group_backgroud_image_path = dataReader["background_image_path"].ToString();

        }

        public PresetGroupSetting(string group_setting_color, ushort group_setting_size,
                                ushort group_setting_camera_size, string group_backgroud_image, string group_backgroud_image_path)
        {
            this.group_setting_color = group_setting_color;
            this.group_setting_size = group_setting_size;
            this.group_setting_camera_size = group_setting_camera_size; 
            this.group_backgroud_image = group_backgroud_image;
            this.group_backgroud_image_path = group_backgroud_image_path;
        }
    }

    public class MCameraCategory
    {
        public int id;
        public string name;
        public int[] camera_id_list;

        public MCameraCategory(DbDataReader dataReader)
        {
            // The raw value goes to Convert.ToInt32 without passing through a string, so a DBNull
            // id throws InvalidCastException.
            id = Convert.ToInt32(dataReader["m_category_id"]);
            name = dataReader["name"].ToString();
            // Member camera ids are not part of this row and are supplied later through
            // SetCameraID.
            camera_id_list = null;
        }

        public MCameraCategory(int id, string name, int[] camera_id_list)
        {
            this.id = id;
            this.name = name;
            this.camera_id_list = camera_id_list;
        }

        /// <summary>
        /// Stores the caller's array reference, so later changes to that array show through here.
        /// </summary>
        public void SetCameraID(int[] list)
        {
           camera_id_list = list;
        }
    }
}

using System.Collections;

namespace TrackingControl.Common.Model.Response.CameraControl
{
    /// <summary>
    /// Preset state bytes of a camera and whether it supports preset names and thumbnails.
    /// </summary>
    public class PresetState
    {
        public ArrayList preset_state;
        public sbyte is_support_preset_name;
        public sbyte is_support_preset_thumbnail;
    }
}

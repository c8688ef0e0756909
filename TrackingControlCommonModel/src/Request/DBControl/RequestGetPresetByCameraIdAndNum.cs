/*
 * Request for command "GetPresetByCameraIdAndNum" that selects a preset by camera_id and
 * preset_index, both of type ushort.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     GetPresetByCameraIdAndNum要求用クラスです。
    /// </summary>
    public class RequestGetPresetByCameraIdAndNum : CommandBase
    {
        public ushort camera_id;
        public ushort preset_index;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetPresetByCameraIdAndNum()
        {
            type = "request";
            command = "GetPresetByCameraIdAndNum";
            // Both fields default to ushort.MaxValue (65535) until the caller sets the camera and
            // the index.
            camera_id = ushort.MaxValue;
            preset_index = ushort.MaxValue;
        }
    }
}

/*
 * Request for command "EditPresetGroupPosition" that carries only a preset group id and its
 * position array.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プリセットグループ位置編集要求用クラスです。
    /// </summary>
    public class RequestEditPresetGroupPosition : CommandBase
    {
        public ushort preset_group_id;
		public double[] preset_group_position;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditPresetGroupPosition()
        {
            type	= "request";
            command = "EditPresetGroupPosition";

            // The id defaults to ushort.MaxValue (65535) and the position to null until set.
            preset_group_id = ushort.MaxValue;
            preset_group_position  = null;
        }
    }
}

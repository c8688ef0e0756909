/*
 * Request for command "EditCameraGroupPosition" that carries only a camera group id and its
 * position array, a narrower message than EditCameraGroup.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラグループ位置編集要求用クラスです。
    /// </summary>
    public class RequestEditCameraGroupPosition : CommandBase
    {
        public ushort camera_group_id;
		public double[] camera_group_position;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditCameraGroupPosition()
        {
            type	= "request";
            command = "EditCameraGroupPosition";

            // The id defaults to ushort.MaxValue (65535) and the position array to null.
            camera_group_id = ushort.MaxValue;
            camera_group_position  = null;
        }
    }
}

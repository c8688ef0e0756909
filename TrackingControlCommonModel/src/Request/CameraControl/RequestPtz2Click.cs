/*
 * Request for a zoom defined by two points, position and position2, within a view of view_x by
 * view_y.
 */
namespace TrackingControl.Common.Model.Request.CameraControl
{
    /// <summary>
    ///     2点指定ズーム要求用クラスです。
    /// </summary>
    public class RequestPtz2Click : CommandBase
    {
        public ushort id;
        public double position_x;
        public double position_y;
        public double position2_x;
        public double position2_y;
        public uint view_x;
        public uint view_y;
        public string canvasID;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestPtz2Click()
        {
            type = "request";
            command = "Ptz2Click";
            id = 0;
            // Empty rather than null, so reading it before assignment does not give null.
            canvasID = string.Empty;
        }
    }
}

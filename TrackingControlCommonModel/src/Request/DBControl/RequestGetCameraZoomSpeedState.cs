/*
 * Request for command "GetCameraZoomSpeedState" that names one camera by a ushort id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     マルチカメラ制御(ズーム速度状態取得)要求用クラスです。
    /// </summary>
    public class RequestGetCameraZoomSpeedState : CommandBase
    {
        public ushort id;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetCameraZoomSpeedState()
        {
            type = "request";
            command = "GetCameraZoomSpeedState";
            // id defaults to ushort.MaxValue (65535); the set request RequestCameraZoomSpeedState
            // takes a list of cameras instead.
            id = ushort.MaxValue;
        }
    }
}

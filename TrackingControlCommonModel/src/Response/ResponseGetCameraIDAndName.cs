using System.Diagnostics.Eventing.Reader;
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetCameraIDAndName応答用クラスです。
    /// </summary>
    public class ResponseGetCameraIDAndName : ResponseCommand
    {
        /// <summary>
        /// May be null or empty; the caller's array is stored as given, not copied.
        /// </summary>
        public CameraIdAndName[] data;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="data"> カメラIDと名前の配列。 </param>
        public ResponseGetCameraIDAndName(bool val, CameraIdAndName[] data)
        {
            // Must match the request's command string for the client to pair the reply.
            command = "GetCameraIDAndName";
            value   = val ? "ack" : "nack" ;
            this.data = data;
        }
    }
}

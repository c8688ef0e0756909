/*
 * Response that returns CameraImageAdjust entries with ack or nack; its command string is
 * "ImageAdjust".
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ画質調整メニューの各項目のコマンド実行可否情報取得応答用クラス。
    /// </summary>
    public class ResponseGetImageAdjustCmdFeasibility : ResponseCommand
    {
        public CameraImageAdjust[] imageAdjust;

        /// <summary>
        /// The array is stored as passed in imageAdjust.
        /// </summary>
        public ResponseGetImageAdjustCmdFeasibility(bool val, CameraImageAdjust[] list)
        {
            command = "ImageAdjust";
            value = val ? "ack" : "nack";
            imageAdjust = list;
        }
    }
}

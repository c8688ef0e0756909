/*
 * Request for command "EditImageCaptureDevice" that carries a method, sdiRouterAddress,
 * usbVideoDevice, and that device's resolution and frame rate.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     映像切替デバイス設定要求用クラスです。
    /// </summary>
    public class RequestEditImageCaptureDevice : CommandBase
    {
        public string method;
        /// <summary>
        /// sdiRouterAddress and usbVideoDevice are typed object, so either one can stay null.
        /// </summary>
        public object sdiRouterAddress;
        public object usbVideoDevice;
        public int usbVideoResolution;
        public int usbVideoFrameReate;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditImageCaptureDevice()
        {
            type = "request";
            command = "EditImageCaptureDevice";
            method = null;
            sdiRouterAddress = null;
            usbVideoDevice = null;
            // usbVideoResolution and usbVideoFrameReate default to int.MaxValue (2147483647) until
            // assigned.
            usbVideoResolution = int.MaxValue;
            usbVideoFrameReate = int.MaxValue;
        }
    }
}

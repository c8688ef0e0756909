/*
 * Turns raw row values into capture settings. Null or DBNull text becomes null, and any other
 * value is converted with ToString or Convert.ToInt32.
 */
using System;

namespace TrackingControl.Common.Model
{
    /// <summary>
    /// Image capture settings held in the m_shortcut row; null or DBNull numbers become 0.
    /// </summary>
    public class MImageCaptureDevice
    {
        public string sdiRouterAddress;
        public string usbVideoDevice;
        public int usbVideoResolution;
        public int usbVideoFrameReate;

        public MImageCaptureDevice(object sdiRouterAddress, object usbVideoDevice, object usbVideoResolution, object usbVideoFrameReate)
        {
            this.sdiRouterAddress = (sdiRouterAddress == null || sdiRouterAddress is DBNull) ? null : sdiRouterAddress.ToString();
            this.usbVideoDevice = (usbVideoDevice == null || usbVideoDevice is DBNull) ? null : usbVideoDevice.ToString();
            // A non-null value that is not numeric, such as an empty string, makes Convert.ToInt32
            // throw a FormatException; MShortcut instead maps an empty string to 0.
            this.usbVideoResolution = (usbVideoResolution == null || usbVideoResolution is DBNull) ? 0 : Convert.ToInt32(usbVideoResolution);
            this.usbVideoFrameReate = (usbVideoFrameReate == null || usbVideoFrameReate is DBNull) ? 0 : Convert.ToInt32(usbVideoFrameReate);
        }
    }
}

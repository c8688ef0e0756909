/*
 * Gives an Hdvc the same frame grab and capability queries as Camera, but for the camera attached
 * to it. The JPEG is fetched with the Sub address and Sub credentials, while the port is the
 * device's own PortNo. The zoom read, the copy into the shared image fields and every capability
 * fill run under the instance's trackingLibLock. Success is reported as CommonValue.E_NOERROR.
 */
using System;
using System.Collections.Generic;
using TrackingControl.Common;
using TrackingControl.Common.Helper;

namespace TrackingControl.Hdvc
{
    public partial class Hdvc
    {
        /// <summary>
        /// Reads the attached camera's current frame and zoom. The library gives no image, so the
        /// JPEG is fetched from the camera over HTTP; it reports no detection areas, so those stay
        /// empty.
        /// </summary>
        public unsafe int UpdateCameraImageData()
        {
            ushort width, height;
            // A missing image, or one larger than imageBuffer, fails with ERR_ERROR before the
            // lock is taken, and the earlier frame and zoom stay as they were.
            byte[] jpeg = GetCameraImage(Setting.SubIpAddress, Setting.PortNo, Setting.SubLogin, Setting.SubPassword, out width, out height);
            if (jpeg == null || jpeg.Length > imageBuffer.Length)
            {
                return (int)ERR_CODE.ERR_ERROR;
            }

            lock (this.trackingLibLock)
            {
                double zoomPos;
                int ret = this.TrackingLib.CamCmdGetZoomPos(&zoomPos);
                // A failed zoom read returns the library code and discards the fetched JPEG, so
                // frame and zoom always come from one pass.
                if (ret != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetZoomPos is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                    return ret;
                }
                Buffer.BlockCopy(jpeg, 0, imageBuffer, 0, jpeg.Length);
                imageBufferLength = (uint)jpeg.Length;
                imageWidth = width;
                imageHeight = height;
                zoom = zoomPos;
            }
            return CommonValue.E_NOERROR;
        }

        public unsafe List<int> GetGainCapability()
        {
            // The array is sized to the parameter's maximum and is pinned by fixed only while the
            // library writes into it. ToCapabilityList then receives the return code, the array
            // and the call name.
            int[] list = new int[CAM_CTRL_PARA_GAIN_MAX];
            lock (this.trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(this.TrackingLib.CamCmdGetGainCapability(p), list, "CamCmdGetGainCapability");
            }
        }

        public unsafe List<int> GetWbCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_WB_MAX];
            lock (this.trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(this.TrackingLib.CamCmdGetWbCapability(p), list, "CamCmdGetWbCapability");
            }
        }

        public unsafe List<int> GetShutterCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_SHUTTER_MAX];
            lock (this.trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(this.TrackingLib.CamCmdGetShutterCapability(p), list, "CamCmdGetShutterCapability");
            }
        }

        public unsafe List<int> GetNDFilterCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_NDFILTER_MAX];
            lock (this.trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(this.TrackingLib.CamCmdGetNDFilterCapability(p), list, "CamCmdGetNDFilterCapability");
            }
        }
    }
}

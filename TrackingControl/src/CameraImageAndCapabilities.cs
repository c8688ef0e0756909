/*
 * Gives a Camera its frame grab and its capability queries. UpdateCameraImageData fetches a JPEG
 * over HTTP with the device's address and credentials. Under trackingLibLock it then reads the
 * zoom from the tracking library and stores frame, size and zoom together in the shared image
 * fields. Each capability method allocates an int array of its parameter's maximum size and pins
 * it while the library fills it. It then hands the return code, the array and the call name to
 * ToCapabilityList, with the lock held across the fill and the conversion.
 */
using System;
using System.Collections.Generic;
using TrackingControl.Common.Helper;

namespace TrackingControl
{
    public partial class Camera
    {
        /// <summary>
        /// UpdateCameraStatus result: TRUE when the status changed; DESCRIBED_BASE is added when
        /// the settings changed too.
        /// </summary>
        public enum IS_CHANGED
        {
            FALSE = 0,
            TRUE = 1,
            DESCRIBED_BASE = 10
        }

        public enum Action
        {
            ACTION_OFF = 0,
            ACTION_ON = 1
        }

        public enum PanTiltLimit
        {
            COMMAND_NO = 0,
            COMMAND_UP = 1,
            COMMAND_DOWN = 2,
            COMMAND_LEFT = 3,
            COMMAND_RIGHT = 4
        }

        public enum CameraResponseCode
        {
            OK = 0
        }

        public enum CameraType
        {
            AW_HE130 = 0
        }

        /// <summary>
        /// Reads the current frame and zoom. The library gives no image, so the JPEG is fetched
        /// from the camera over HTTP; it reports no detection areas, so those stay empty.
        /// </summary>
        public unsafe int UpdateCameraImageData()
        {
            ushort width, height;
            // The network fetch runs before the lock is taken, so trackingLibLock is held only for
            // the zoom read and the copy. A null result, or a JPEG larger than imageBuffer, ends
            // the call with ERR_ERROR and leaves the previous frame in place.
            byte[] jpeg = GetCameraImage(Setting.IpAddress, Setting.PortNo, Setting.Login, Setting.Password, out width, out height);
            if (jpeg == null || jpeg.Length > imageBuffer.Length)
            {
                return (int)ERR_CODE.ERR_ERROR;
            }

            lock (trackingLibLock)
            {
                double zoomPos;
                // If the zoom read fails, the new JPEG is dropped and the library's own code is
                // returned, so the stored frame and zoom come from the same pass.
                int ret = TrackingLib.CamCmdGetZoomPos(&zoomPos);
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetZoomPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return ret;
                }
                // Only the first imageBufferLength bytes of imageBuffer hold the current JPEG;
                // bytes past that can be left over from a larger earlier frame.
                Buffer.BlockCopy(jpeg, 0, imageBuffer, 0, jpeg.Length);
                imageBufferLength = (uint)jpeg.Length;
                imageWidth = width;
                imageHeight = height;
                zoom = zoomPos;
            }
            return (int)ERR_CODE.ERR_OK;
        }

        public unsafe List<int> GetGainCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_GAIN_MAX];
            lock (trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(TrackingLib.CamCmdGetGainCapability(p), list, "CamCmdGetGainCapability");
            }
        }

        public unsafe List<int> GetWbCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_WB_MAX];
            lock (trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(TrackingLib.CamCmdGetWbCapability(p), list, "CamCmdGetWbCapability");
            }
        }

        public unsafe List<int> GetShutterCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_SHUTTER_MAX];
            lock (trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(TrackingLib.CamCmdGetShutterCapability(p), list, "CamCmdGetShutterCapability");
            }
        }

        public unsafe List<int> GetNDFilterCapability()
        {
            int[] list = new int[CAM_CTRL_PARA_NDFILTER_MAX];
            lock (trackingLibLock)
            {
                fixed (int* p = list) return ToCapabilityList(TrackingLib.CamCmdGetNDFilterCapability(p), list, "CamCmdGetNDFilterCapability");
            }
        }
    }
}

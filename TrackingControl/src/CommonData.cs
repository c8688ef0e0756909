using System;
using System.Collections.Generic;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Control;

namespace TrackingControl
{
    public class CommonData
    {
        /// <summary>
        /// PTZCC Key and characteristic information acquisition flag
        /// </summary>
        /// <returns>
        ///  0: Activated(Original license)
        ///  1: On trial
        ///  2: Not activated
        ///  3: Demo license
        ///  4: Exhibition license
        ///  5: Eval license
        /// -1: Cannot be retrieved
        ///</returns>
        public static unsafe int GetPtzccActivationStatus()
        {
            // 32-byte buffer that the native call writes through the pointer; only the first byte
            // is read back as the status code.
            byte[] status = new byte[32];
            try
            {
                fixed (byte* pStatus = status)
                {
                    // The native call takes the address of a pointer, so a local copy of the
                    // pinned address is passed instead of the fixed variable itself.
                    byte* result = pStatus;
                    // Get PTZCC Key and characteristic information acquisition flag
                    if (CommonValue.ActivateCheckLib.GetPtzccActivationStatus(&result) == 0)
                    {
                        // A status byte is 0 to 255, so a success result is never negative and
                        // cannot be mistaken for the -1 failure value.
                        return status[0];
                    }
                }
                // A nonzero return from the native call still reports 0 (activated); only an
                // exception yields -1.
                return 0;
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetPtzccActivationStatus is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return -1;
        }
        /// <summary>
        /// Dictionary use to control camera instance
        /// </summary>
        public static Dictionary<ushort, Device.Device> CameraArray;
        /// <summary>
        /// Temporary camera instance
        /// </summary>
        public static Camera TempCamera;
        /// <summary>
        /// Snapshot manager use to control the acquisition of camera thumbnails
        /// </summary>
        public static SnapshotControl SnapshotManager;
        /// <summary>
        /// RP150 Control
        /// </summary>
        public static RP150Control RP150Control;
        /// <summary>
        /// Sdi Router Control
        /// </summary>
        public static SdiRouterControl SdiRouterControl;

    }

}

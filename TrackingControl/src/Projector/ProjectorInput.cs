/*
 * Reads the projector's current input through PjLib under pjLibLock and returns it as a list
 * holding at most one value.
 */
using System;
using System.Collections.Generic;
using TrackingControl.Common.Helper;

namespace TrackingControl.Projector
{
    public partial class Projector
    {
        /// <summary>
        /// Current input (10=VGA_1 11=VGA_2 12=VGA_3 20=DVI 30=HDMI) as a list; empty when it
        /// cannot be read.
        /// </summary>
        public unsafe IEnumerable<int> GetInput()
        {
            List<int> inputList = new List<int>();
            try
            {
                lock (pjLibLock)
                {
                    // An uninitialised projector gives an empty list without calling the library.
                    if (IsInitialized != 1) return inputList;
                    Int32 iInput;
                    // A non-zero result is logged and the list stays empty. Exceptions are caught
                    // and logged the same way, so callers never see an error, only an empty list.
                    Int32 iRes = PjLib.PjCmdGetInput(&iInput);
                    if (iRes == 0)
                    {
                        inputList.Add(iInput);
                    }
                    else
                    {
                        CommonHelper.RecLog("PjCmdGetInput is Failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PjCmdGetInput is failed:" + ex.Message, TrackingMessageLevel.Error);
            }
            return inputList;
        }
    }
}

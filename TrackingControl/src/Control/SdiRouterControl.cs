/*
 * Wraps a native SDI router library behind one static wrapper instance and locks on it for every
 * call, so initialization, info queries and channel selection never run at the same time.
 * Exceptions from the wrapper are logged and turned into sentinel return values instead of
 * reaching the caller.
 */
using System;
using System.Runtime.InteropServices;
using TrackingControl.Common;
using TrackingControl.Common.Helper;

namespace TrackingControl.Control
{
    public class SdiRouterControl
    {
        public static CLorvolinSdiRouterControlLib_Wrapper SdiControlLib = new CLorvolinSdiRouterControlLib_Wrapper();

        /// <summary>
        /// Calls share a lock on the static wrapper, so library access is serialized across all
        /// instances.
        /// </summary>
        public unsafe int Init(string IpAddress, int httpPort)
        {
            int ret = -1;
            try
            {
                lock (SdiControlLib)
                {
                    // The IP string is copied to unmanaged ANSI memory for the native call and
                    // freed as soon as the call returns.
                    IntPtr ptrIP = Marshal.StringToHGlobalAnsi(IpAddress);
                    ret = SdiControlLib.Init((sbyte*)ptrIP, httpPort);
                    Marshal.FreeHGlobal(ptrIP);
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("SdiControlLib.Init is failed:" + ex.Message, (ushort)(EnumValues.MsgLogPrefix.Network));
            }
            return ret;
        }

        public unsafe Tuple<int, int, int> GetSdiRouterInfo()
        {
            // ret starts at -1 and both channel counts at int.MaxValue, so when the call throws
            // the caller gets (-1, MaxValue, MaxValue).
            int ret = -1, numInputChannel = int.MaxValue, numOutputChannel = int.MaxValue;
            try
            {
                lock (SdiControlLib)
                {
                    ret = SdiControlLib.GetSdiRouterInfo(&numInputChannel, &numOutputChannel);
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("GetSdiRouterInfo is failed:" + ex.Message, (ushort)(EnumValues.MsgLogPrefix.Network));
            }
            return new Tuple<int, int, int>(ret, numInputChannel, numOutputChannel);
        }

        public int SelectChannel(int inputChannel, int outputChannel)
        {
            int ret = -1;
            try
            {
                lock (SdiControlLib)
                {
                    // The library's own return code is passed through unchanged when no exception
                    // occurs.
                    ret = SdiControlLib.SelectChannel(inputChannel, outputChannel);
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("SelectChannel is failed:" + ex.Message, (ushort)(EnumValues.MsgLogPrefix.Network));
                // -99 is returned only when the wrapper threw.
                ret = -99;
            }
            return ret;
        }
    }
}

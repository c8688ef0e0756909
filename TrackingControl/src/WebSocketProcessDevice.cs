/*
 * Handles device commands arriving over the WebSocket. Each case deserializes the message into its
 * request type, then drives a projector, the RP150 native library, the SDI router or the joystick,
 * and sends one response through sendResponse before returning true. Projectors come from the
 * shared CommonData.CameraArray through getProjector. rpLib is one static instance used by every
 * WebSocketProcess. Two cases also serve as queries: an empty address or an int.MaxValue index
 * makes them read state instead of setting it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Request.DBControl;
using TrackingControl.Common.Model.Request.ProjectorControl;
using TrackingControl.Common.Model.Request.RP150;
using TrackingControl.Common.Model.Request.Sdi;
using TrackingControl.Common.Model.Response;
using TrackingControl.Database.Dal.Camera;

namespace TrackingControl
{
    public partial class WebSocketProcess
    {
        /// <summary>
        /// Library instance for the RP150 controller
        /// </summary>
        private static CAutoTrackingLib_Wrapper rpLib = new CAutoTrackingLib_Wrapper();

        /// <summary>
        /// SDI router output channel that carries the selected camera
        /// </summary>
        private const int SDI_OUTPUT_CHANNEL = 1;

        /// <summary>
        /// Returns false when the command is not handled here.
        /// </summary>
        private unsafe bool DoDeviceCommand(string command, string message)
        {
            switch (command)
            {
                case "power":
                    {
                        RequestPower request = deserialize<RequestPower>(message);
                        // Starts true only when ids were given, so an empty list reports failure.
                        // A missing projector or a non-zero SetPower return clears it, but the
                        // loop still powers the remaining ids.
                        bool result = request.id.Count > 0;
                        foreach (object id in request.id)
                        {
                            // Convert.ToUInt16 throws for values outside 0..65535; for example,
                            // 70000 gives an OverflowException and no response is sent.
                            Projector.Projector projector = getProjector(Convert.ToUInt16(id));
                            if (projector == null || projector.SetPower(request.mode) != 0) result = false;
                        }
                        sendResponse(new ResponseCommand(command, result));
                        return true;
                    }
                case "GetInput":
                    {
                        RequestGetInput request = deserialize<RequestGetInput>(message);
                        Projector.Projector projector = getProjector(request.id);
                        // An unknown id, or one that is not a projector, sends a failure with a
                        // null input list.
                        sendResponse(projector == null ? new ResponseGetInput(false, null) : new ResponseGetInput(true, projector.GetInput().ToArray()));
                        return true;
                    }
                case "InitToRpController":
                    {
                        RequestInitToRpController request = deserialize<RequestInitToRpController>(message);
                        int ret;
                        // A null or empty address selects the preset-state query; any other
                        // address runs initialization.
                        if (string.IsNullOrEmpty(request.ip_address))
                        {
                            // RequestRpCmdGetPresetState carries this command string with no address
                            sbyte[] presetState = new sbyte[100];
                            sbyte isSupportName, isSupportThumbnail;
                            // Pins the buffer during the native call so the garbage collector
                            // cannot move it while the library writes through the pointer.
                            fixed (sbyte* pPresetState = presetState)
                            {
                                ret = rpLib.CamCmdGetPresetState(pPresetState, &isSupportName, &isSupportThumbnail);
                            }
                            // Sends all 100 entries as comma-joined numbers; for example, a buffer
                            // starting 1, 0, 2 gives "1,0,2,...". The two support flags are read
                            // but not sent.
                            sendResponse(new ResponseEditTable(command, ret == 0, string.Join(",", presetState)));
                            return true;
                        }
                        // The database is updated before the controller is contacted, so the
                        // stored values change even when initialization fails.
                        CameraDal.updateRpCamera(request.ip_address, request.http_port, request.rcv_port);
                        // The native call takes an ANSI char pointer, so the string is copied to
                        // unmanaged memory and freed right after the call.
                        IntPtr ptrIp = Marshal.StringToHGlobalAnsi(request.ip_address);
                        ret = rpLib.InitToRpController((sbyte*)ptrIp, request.http_port, request.rcv_port);
                        Marshal.FreeHGlobal(ptrIp);
                        sendResponse(new ResponseCommand(command, ret == 0));
                        return true;
                    }
                case "RpCmdSelectCamera":
                    {
                        RequestRpCmdSelectCamera request = deserialize<RequestRpCmdSelectCamera>(message);
                        // int.MaxValue makes this case query the current camera instead of
                        // selecting one.
                        if (request.index == int.MaxValue)
                        {
                            // RequestRpCmdGetStatus carries this command string with no index
                            int cameraNo = -1;
                            int ret = rpLib.RpCmdGetCurrentCamera(&cameraNo);
                            sendResponse(new ResponseEditTable(command, ret == 0, cameraNo.ToString()));
                            return true;
                        }
                        // Selection goes through CommonData.RP150Control rather than rpLib, and
                        // its bool result is sent unchanged.
                        sendResponse(new ResponseCommand(command, CommonData.RP150Control.Rp150CameraSelect(request.index)));
                        return true;
                    }
                case "RpCmdSetPowerMode":
                    {
                        RequestRpCmdSetPowerMode request = deserialize<RequestRpCmdSetPowerMode>(message);
                        sendResponse(new ResponseCommand(command, rpLib.CamCmdSetPowerMode(request.powerStatus) == 0));
                        return true;
                    }
                case "RpCmdGetRpStatusPosition":
                    {
                        double zoomPos = 0;
                        int ret = rpLib.CamCmdGetZoomPos(&zoomPos);
                        // double.ToString uses the current culture, so the decimal separator can
                        // differ by machine, for example "1,5" instead of "1.5".
                        sendResponse(new ResponseEditTable(command, ret == 0, zoomPos.ToString()));
                        return true;
                    }
                case "GetSdiRouterInfo":
                    {
                        Tuple<int, int, int> info = CommonData.SdiRouterControl.GetSdiRouterInfo();
                        // Item1 is a status code where 0 means success; Item2 and Item3 are passed
                        // on unchanged.
                        sendResponse(new ResponseGetSdiRouterInfo(info.Item1 == 0, info.Item2, info.Item3));
                        return true;
                    }
                case "SetSdiRouterSelectChannel":
                    {
                        RequestSetSdiRouterSelectChannel request = deserialize<RequestSetSdiRouterSelectChannel>(message);
                        CameraSetting setting = CameraDal.GetCameraSetting(request.id);
                        // A camera with no setting fails without touching the router. Otherwise
                        // its SdiChannelNo is routed to the fixed output, and a 0 return means
                        // success.
                        bool result = setting != null && CommonData.SdiRouterControl.SelectChannel(setting.SdiChannelNo, SDI_OUTPUT_CHANNEL) == 0;
                        sendResponse(new ResponseCommand(command, result));
                        return true;
                    }
                case "GetJoystickDeviceList":
                    {
                        Joystick joystick = Joystick.getJoystickInstance();
                        ArrayList devices = new ArrayList(joystick.searchJoyStickDevice());
                        // Overwrites the socket id on the shared instance, so the latest
                        // requesting connection replaces any earlier one.
                        joystick.socketID = socket.ConnectionInfo.Id;
                        joystick.Start();
                        sendResponse(new ResponseGetJoystickDeviceList(true, devices));
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns null when the id is absent or when its entry is not a Projector, because the as
        /// cast yields null for other types.
        /// </summary>
        private Projector.Projector getProjector(ushort id)
        {
            if (!CommonData.CameraArray.ContainsKey(id)) return null;
            return CommonData.CameraArray[id] as Projector.Projector;
        }
    }
}

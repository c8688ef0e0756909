/*
 * Handles the camera-side commands of a logged-in connection. DoCameraCommand maps each command
 * name to a handler that deserializes the message into that command's request class. Most
 * operations look up the device by id in CommonData.CameraArray and branch on Camera, Hdvc or
 * Projector, with -1 or null standing for an unsupported or missing device. Setup and calibration
 * create, replace or remove entries of the shared CameraArray. Image and SubImage start and stop
 * this connection's timers, and GetPage remembers the ids that GetCameraPower later reports on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Hdvc;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Common.Model.Request.DBControl;
using TrackingControl.Common.Model.Request.FaceRecognitionControl;
using TrackingControl.Common.Model.Request.HdvcControl;
using TrackingControl.Common.Model.Request.ThumbnailControl;
using TrackingControl.Common.Model.Response;
using TrackingControl.Common.Model.Response.CameraControl;
using TrackingControl.Control;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;
using TrackingControl.Properties;

namespace TrackingControl
{
    public partial class WebSocketProcess
    {
        /// <summary>
        /// Returns false when the command is not handled here.
        /// </summary>
        private bool DoCameraCommand(string command, string message)
        {
            // Returning false hands the command on to DoDeviceCommand. The deserialize calls below
            // throw when a body does not fit its request class, and that exception reaches
            // DoProcess.
            switch (command)
            {
                case "SetupCamera":
                    setupCamera(deserialize<RequestSetupCamera>(message));
                    return true;
                case "CameraControl":
                    cameraControl(deserialize<RequestCameraControl>(message));
                    return true;
                case "CalibrationBtnClick":
                    calibrationBtnClick(deserialize<RequestCalibrationBtnClick>(message));
                    return true;
                case "SetFaceRecognitionTarget":
                    {
                        var request = deserialize<RequestSetFaceRecognitionTarget>(message);
                        Device.Device device = getDevice(request.id);
                        // A device that is neither a Camera nor an Hdvc, including an unknown id,
                        // yields -1. sendControlResponse then answers NOT_CONNECTED for a missing
                        // device and ERROR for a device of another type.
                        int ret = device is Camera ? ((Camera)device).SetFaceRecognitionTarget(request.position_x, request.position_y)
                            : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).SetFaceRecognitionTarget(request.position_x, request.position_y) : -1;
                        sendControlResponse(device, ret, null);
                        return true;
                    }
                case "SetFaceRecognitionMode":
                    {
                        var request = deserialize<RequestSetFaceRecognitionMode>(message);
                        Device.Device device = getDevice(request.id);
                        // Only the exact text "on" turns the mode on; anything else, including
                        // "On" or null, turns it off.
                        bool mode = request.mode == "on";
                        int ret = device is Camera ? ((Camera)device).SetFaceRecognitionMode(mode)
                            : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).SetFaceRecognitionMode(mode) : -1;
                        sendControlResponse(device, ret, null);
                        return true;
                    }
                case "SetPanTiltLimit":
                    {
                        var request = deserialize<RequestSetPanTiltLimit>(message);
                        Device.Device device = getDevice(request.id);
                        int ret = device is Camera ? ((Camera)device).SetPanTiltLimit(request.direction, request.value)
                            : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).SetPanTiltLimit(request.direction, request.value) : -1;
                        sendControlResponse(device, ret, null);
                        return true;
                    }
                case "Ptz2Click":
                    {
                        var request = deserialize<RequestPtz2Click>(message);
                        Device.Device device = getDevice(request.id);
                        double newZoom = 0;
                        // newZoom starts at 0 and the device fills it through ref. The response
                        // carries it even on failure, when it can still be 0.
                        int ret = device is Camera ? ((Camera)device).PtzTwoClick(request.position_x, request.position_y, request.position2_x, request.position2_y, request.view_x, request.view_y, request.canvasID, ref newZoom)
                            : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).PtzTwoClick(request.position_x, request.position_y, request.position2_x, request.position2_y, request.view_x, request.view_y, request.canvasID, ref newZoom) : -1;
                        sendResponse(new ResponsePTZ2Click(ret == (int)ERR_CODE.ERR_OK, newZoom));
                        return true;
                    }
                case "Preset":
                    {
                        // Deletes preset num on every listed device. An empty list answers false,
                        // and one failing or unknown device makes the whole result false, while
                        // the later ids are still processed. Convert.ToUInt16 throws for an id
                        // outside 0..65535 or one that is not numeric, and DoProcess turns that
                        // into a nack.
                        var request = deserialize<RequestDelPreset>(message);
                        bool result = request.id.Count > 0;
                        foreach (object id in request.id)
                        {
                            Device.Device device = getDevice(Convert.ToUInt16(id));
                            int ret = device is Camera ? ((Camera)device).DelPreset(device.ID, request.num)
                                : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).DelPreset(device.ID, request.num) : -1;
                            result &= ret == (int)ERR_CODE.ERR_OK;
                        }
                        sendResponse(new ResponseCommand(command, result));
                        return true;
                    }
                case "CameraStop":
                    {
                        var request = deserialize<RequestCameraStop>(message);
                        bool result = request.cameraList.Count > 0;
                        foreach (object id in request.cameraList)
                        {
                            Device.Device device = getDevice(Convert.ToUInt16(id));
                            // Stop goes straight to each device's tracking library, under the same
                            // all-must-succeed rule. For example, ids {1, 2} with 2 unknown answer
                            // false, yet camera 1 is still stopped.
                            int ret = device is Camera ? ((Camera)device).TrackingLib.CamCmdStop()
                                : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).TrackingLib.CamCmdStop() : -1;
                            result &= ret == (int)ERR_CODE.ERR_OK;
                        }
                        sendResponse(new ResponseCommand(command, result));
                        return true;
                    }
                case "Record":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        if (device is Camera)
                        {
                            Camera camera = (Camera)device;
                            // Record and GetImage answer with the device's own image command data
                            // rather than a ResponseCommand. Record's flag tells whether
                            // SettingRecord returned ERR_OK.
                            WebSocketProcessDalPart.sendData(socket, "response", camera.CreateImageCommandData(command, camera.SettingRecord(request.control) == (int)ERR_CODE.ERR_OK), (ushort)LogLevel.COMMUNICATION);
                        }
                        else if (device is Hdvc.Hdvc)
                        {
                            Hdvc.Hdvc hdvc = (Hdvc.Hdvc)device;
                            WebSocketProcessDalPart.sendData(socket, "response", hdvc.CreateImageCommandData(command, hdvc.SettingRecord(request.control) == (int)ERR_CODE.ERR_OK), (ushort)LogLevel.COMMUNICATION);
                        }
                        else sendResponse(new ResponseCommand(command, false));
                        return true;
                    }
                case "GetImage":
                    {
                        Device.Device device = getDevice(deserialize<RequestCameraControl>(message).id);
                        if (device is Camera) WebSocketProcessDalPart.sendData(socket, "response", ((Camera)device).CreateImageCommandData(command, true), (ushort)LogLevel.COMMUNICATION);
                        else if (device is Hdvc.Hdvc) WebSocketProcessDalPart.sendData(socket, "response", ((Hdvc.Hdvc)device).CreateImageCommandData(command, true), (ushort)LogLevel.COMMUNICATION);
                        else sendResponse(new ResponseCommand(command, false));
                        return true;
                    }
                case "Image":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        // Any running timer for this id is stopped first. A repeated Image request
                        // therefore replaces the timer, and the control "stop" simply ends it.
                        if (imageTimers.ContainsKey(request.id))
                        {
                            imageTimers[request.id].Stop();
                            imageTimers.Remove(request.id);
                        }
                        if (device != null && request.control != "stop")
                        {
                            // Interval in ms: a positive request.value wins, then the device's
                            // Frame setting, then ImageInterval from the settings (default 200).
                            // For example, value 0 with Frame null gives 200.
                            int frame = request.value > 0 ? (int)request.value : device.Setting.Frame != null ? Convert.ToInt32(device.Setting.Frame) : Settings.Default.ImageInterval;
                            imageTimers[request.id] = new ImageNotifyTimer(request.id, socket.ConnectionInfo.Id, frame);
                            imageTimers[request.id].Start();
                        }
                        // The answer only reports whether the device exists. A stop for an unknown
                        // id still stops any timer for that id but answers false.
                        sendResponse(new ResponseCommand(command, device != null));
                        return true;
                    }
                case "SubImage":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        if (subImageTimers.ContainsKey(request.id))
                        {
                            subImageTimers[request.id].Stop();
                            subImageTimers.Remove(request.id);
                        }
                        if (device != null && request.control != "stop")
                        {
                            // SubImageNotifyTimer is given no interval here, and the request's
                            // value plays no part.
                            subImageTimers[request.id] = new SubImageNotifyTimer(request.id, socket.ConnectionInfo.Id);
                            subImageTimers[request.id].Start();
                        }
                        sendResponse(new ResponseCommand(command, device != null));
                        return true;
                    }
                case "GetCameraState":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        // An unknown id gets an explicit failure object rather than a null
                        // payload.
                        if (device != null) sendResponse(device.Status.ResponseCommand(request.id));
                        else sendResponse(new ResponseGetCameraState(false));
                        return true;
                    }
                case "GetCameraSetting":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        if (device != null) sendResponse(device.Setting.ResponseCommand(request.id));
                        else sendResponse(new ResponseGetCameraSetting(false));
                        return true;
                    }
                case "GetStreamParamDate":
                    {
                        var request = deserialize<RequestGetStreamParamDate>(message);
                        Device.Device device = getDevice(request.cameraID);
                        // A Projector or an unknown device gives null data and therefore a false
                        // response.
                        MStreamParamDate data = device is Camera ? ((Camera)device).GetStreamParamDate(request.cameraID)
                            : device is Hdvc.Hdvc ? ((Hdvc.Hdvc)device).GetStreamParamDate(request.cameraID) : null;
                        sendResponse(new ResponseGetStreamParamDate(data != null, data));
                        return true;
                    }
                case "ImageAdjust":
                    {
                        var request = deserialize<RequestCameraControl>(message);
                        Device.Device device = getDevice(request.id);
                        CameraImageAdjust adjust = null;
                        if (device is Camera) adjust = ((Camera)device).GetImageAdjustCmdFeasibility(request.id);
                        else if (device is Hdvc.Hdvc) adjust = ((Hdvc.Hdvc)device).GetImageAdjustCmdFeasibility(request.id);
                        else if (device is Projector.Projector)
                        {
                            Projector.Projector projector = (Projector.Projector)device;
                            // For a projector, the adjustment object is built here from its power,
                            // AV mute and light runtime readings instead of a feasibility query.
                            adjust = new CameraImageAdjust { id = request.id, power = projector.GetPower(), avMute = projector.GetAvMute(), runTime = projector.GetLightRuntime() };
                        }
                        sendResponse(new ResponseGetImageAdjustCmdFeasibility(adjust != null, adjust != null ? new CameraImageAdjust[] { adjust } : null));
                        return true;
                    }
                case "GetPresetIsSupportNameOrImage":
                    {
                        // Preset support queries work only on a Camera; an Hdvc, a Projector or an
                        // unknown id answers false.
                        Camera camera = getDevice(deserialize<RequestCameraControl>(message).id) as Camera;
                        PresetState state = camera != null ? camera.GetPresetState() : null;
                        // Each support flag is false whenever the preset state could not be read.
                        sendResponse(new ResponseGetPresetIsSupportNameOrImage(state != null,
                            state != null && Convert.ToBoolean(state.is_support_preset_name),
                            state != null && Convert.ToBoolean(state.is_support_preset_thumbnail)));
                        return true;
                    }
                case "GetPresetSpeed":
                    {
                        Camera camera = getDevice(deserialize<RequestCameraControl>(message).id) as Camera;
                        // A negative speed answers false, including ERR_ERROR (-99) for a
                        // non-Camera device; 0 and above count as a valid speed.
                        int speed = camera != null ? camera.GetPresetSpeed() : (int)ERR_CODE.ERR_ERROR;
                        sendResponse(new ResponseGetPresetSpeed(speed >= 0, speed));
                        return true;
                    }
                case "ClipFaceImage":
                    clipFaceImage(deserialize<RequestClipFaceImage>(message));
                    return true;
                case "GetPage":
                    {
                        var request = deserialize<RequestGetPage>(message);
                        ushort[] idList = CameraDal.GetCameraID(request.category, request.thumbnailNum, request.page);
                        // The page's ids are kept on the connection, and GetCameraPower later
                        // reports power for exactly these ids.
                        ThumbnailNotifyID = idList;
                        sendResponse(new ResponseGetPage(idList != null, idList, CategoryDal.GetCameraCategoryPageNum(request.category, request.thumbnailNum)));
                        return true;
                    }
                case "GetThumbnail":
                    {
                        Bitmap image = CommonData.SnapshotManager.GetSnapshot(deserialize<RequestGetThumbnail>(message).id);
                        string base64 = null;
                        if (image != null)
                        {
                            // The bitmap is locked during encoding, so the conversion cannot
                            // overlap other code that locks the same Bitmap instance.
                            lock (image) base64 = CommonHelper.ImgToBase64String(image);
                        }
                        sendResponse(new ResponseEditTable(command, base64 != null, base64));
                        return true;
                    }
                case "GetCameraPower":
                    // Before any GetPage there are no remembered ids, so the answer is true with
                    // an empty list.
                    sendResponse(new ResponseGetCameraPower(true, getPowerStates(ThumbnailNotifyID ?? new ushort[0])));
                    return true;
                case "GetCameraPowerByCameraId":
                    {
                        CameraPowerState[] states = getPowerStates(new ushort[] { deserialize<RequestCameraControl>(message).id });
                        // Succeeds only when the thumbnail poll has recorded a power state for
                        // this id.
                        sendResponse(new ResponseGetCameraPowerByCameraId(states.Length > 0, states));
                        return true;
                    }
                case "getaddress":
                    {
                        var request = deserialize<RequestGetAddress>(message);
                        // Only the first id is used. An empty list, an unknown id or a non-HDVC
                        // device gives a false response with no address data.
                        Hdvc.Hdvc hdvc = request.id.Count > 0 ? getDevice(Convert.ToUInt16(request.id[0])) as Hdvc.Hdvc : null;
                        List<MAddressData> list = hdvc != null ? hdvc.GetAddress() : null;
                        sendResponse(new ResponseGetAddress(list != null, list != null ? list.ToArray() : null));
                        return true;
                    }
                case "getconfinfo":
                    {
                        var request = deserialize<RequestGetAddress>(message);
                        // With an empty id list the lookup uses id 0, and the response echoes
                        // whichever id was used.
                        ushort id = request.id.Count > 0 ? Convert.ToUInt16(request.id[0]) : (ushort)0;
                        Hdvc.Hdvc hdvc = getDevice(id) as Hdvc.Hdvc;
                        List<MAddressState> list = hdvc != null ? hdvc.GetHdvcConfInfo() : null;
                        var response = new ResponseGetConfInfo(list != null);
                        response.id = id;
                        response.address_state = list != null ? list.ToArray() : null;
                        sendResponse(response);
                        return true;
                    }
                case "power":
                    {
                        // "power" is also the projector's power request; only the invite carries ip_address.
                        if (!deserialize<Dictionary<string, object>>(message).ContainsKey("ip_address")) return false;
                        // Every entry of ip_address is turned into a string before the invite goes
                        // to each listed HDVC.
                        var request = deserialize<RequestSetInviteMember>(message);
                        string[] ipAddress = request.ip_address.Cast<object>().Select(ip => Convert.ToString(ip)).ToArray();
                        sendResponse(new ResponseCommand(command, forEachHdvc(request.id, hdvc => hdvc.SetInviteMember(ipAddress))));
                        return true;
                    }
                case "setdropmember":
                    // Same all-must-succeed rule as the invite: false for an empty list, for a
                    // non-HDVC id or for any non-zero result.
                    sendResponse(new ResponseCommand(command, forEachHdvc(deserialize<RequestSetDropMember>(message).id, hdvc => hdvc.SetDropMember())));
                    return true;
                case "setremotecontrolleremulation":
                    {
                        var request = deserialize<RequestSetRemoteControllerEmulation>(message);
                        HdvcModeEnum mode;
                        // Enum.TryParse is case-sensitive here. A mode that does not parse
                        // short-circuits the && so that no HDVC is touched.
                        bool result = Enum.TryParse(request.mode, out mode) && forEachHdvc(request.id, hdvc => hdvc.SetRemoteControllerEmulation(mode));
                        sendResponse(new ResponseCommand(command, result));
                        return true;
                    }
                default:
                    return false;
            }
        }

        private Device.Device getDevice(ushort id)
        {
            Device.Device device;
            // Returns null for an id that is not in CameraArray, and callers treat that as a
            // missing device.
            return CommonData.CameraArray.TryGetValue(id, out device) ? device : null;
        }

        private static string messageOf(MSG_FOR_MULTI_LANGUAGE msg)
        {
            // The client receives the message code as the enum's numeric value in text, not as its
            // member name.
            return Convert.ToInt16(msg).ToString();
        }

        /// <summary>
        /// ack with the given message (OK when null) on ERR_OK; nack for an unknown device or a failure.
        /// </summary>
        private void sendControlResponse(Device.Device device, int ret, string mesg)
        {
            // A null device answers NOT_CONNECTED whatever ret is. A non-zero ret answers ERROR
            // and drops mesg. Only ERR_OK carries mesg, or OK when mesg is null.
            if (device == null) sendResponse(new ResponseCameraControl(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_NOT_CONNECTED)));
            else if (ret != (int)ERR_CODE.ERR_OK) sendResponse(new ResponseCameraControl(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_ERROR)));
            else sendResponse(new ResponseCameraControl(true, mesg ?? messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_OK)));
        }

        /// <summary>
        /// Sets up a device from its database row: a new one behind the licence gate, an existing one
        /// through UpdateCameraSetting (recreated when it needs a reconnect); "remove" deletes it.
        /// </summary>
        private void setupCamera(RequestSetupCamera request)
        {
            ushort id = request.id;
            Device.Device device = getDevice(id);
            if (device != null)
            {
                if (request.method != "remove")
                {
                    // An existing device is reconfigured from its database row. A missing or
                    // disabled row answers ERROR and leaves the running device as it is.
                    CameraSetting setting = CameraDal.GetCameraSetting(id);
                    if (setting == null || !setting.Enable)
                    {
                        sendResponse(new ResponseSetupCamera(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_ERROR)));
                        return;
                    }
                    // Any running image timer for this id is handed over with the new setting. A
                    // result other than 2 keeps the device and notifies its new setting. A result
                    // of 2 falls through to the delete below, so the device is built again as on a
                    // fresh setup.
                    if (device.UpdateCameraSetting(setting, imageTimers.ContainsKey(id) ? imageTimers[id] : null) != 2)
                    {
                        WebSocketProcessDalPart.sendNotifyCameraSetting(id, device.Setting, socket);
                        sendResponse(new ResponseSetupCamera(true, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_OK)));
                        return;
                    }
                }
                // Reached both for remove and for a rebuild. A Projector also needs
                // DeleteProjector after DeleteCamera before its entry is dropped.
                device.DeleteCamera();
                if (device is Projector.Projector) ((Projector.Projector)device).DeleteProjector();
                CommonData.CameraArray.Remove(id);
            }
            if (request.method == "remove")
            {
                // Removing an id that has no device answers false with NOT_CONNECTED.
                sendResponse(new ResponseSetupCamera(device != null, messageOf(device != null ? MSG_FOR_MULTI_LANGUAGE.WSK_MSG_OK : MSG_FOR_MULTI_LANGUAGE.WSK_MSG_NOT_CONNECTED)));
                return;
            }

            // A true result means the licence limit is reached, and the setup is refused with
            // MAXCAMERANUM.
            if (WebSocketProcessDalPart.checkLisenceCount())
            {
                sendResponse(new ResponseSetupCamera(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_MAXCAMERANUM)));
                return;
            }
            CameraSetting cameraSetting = CameraDal.GetCameraSetting(id);
            if (cameraSetting == null || !cameraSetting.Enable)
            {
                sendResponse(new ResponseSetupCamera(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_ERROR)));
                return;
            }
            // CameraType picks the class; any value other than Projector or Hdvc makes a Camera.
            switch (Convert.ToInt32(cameraSetting.CameraType))
            {
                case (int)DeviceType.Projector:
                    CommonData.CameraArray[id] = new Projector.Projector(id);
                    break;
                case (int)DeviceType.Hdvc:
                    CommonData.CameraArray[id] = new Hdvc.Hdvc(id);
                    break;
                default:
                    CommonData.CameraArray[id] = new Camera(id);
                    break;
            }
            // Initialisation runs on the thread pool, so the reply only says the device is
            // initialising. The device is already in CameraArray while that work runs.
            ThreadPool.QueueUserWorkItem(WebSocketProcessDalPart.initCamera, id);
            sendResponse(new ResponseSetupCamera(true, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_INITIALIZING)));
        }

        /// <summary>
        /// Creates the temporary calibration device at the request's id (0) behind the licence gate;
        /// it initialises when reachable.
        /// </summary>
        private void calibrationBtnClick(RequestCalibrationBtnClick request)
        {
            if (WebSocketProcessDalPart.checkLisenceCount())
            {
                sendResponse(new ResponseCameraControl(false, messageOf(MSG_FOR_MULTI_LANGUAGE.WSK_MSG_MAXCAMERANUM)));
                return;
            }
            Device.Device device;
            // Unlike setupCamera, this builds the device from the request itself, not from a
            // database row.
            switch (Convert.ToInt32(request.camera_type))
            {
                case (int)DeviceType.Projector:
                    device = new Projector.Projector(request);
                    break;
                case (int)DeviceType.Hdvc:
                    device = new Hdvc.Hdvc(request);
                    break;
                default:
                    device = new Camera(request);
                    break;
            }
            // The entry is stored whether or not the device initialised. IsInitialized is read
            // right after construction, so the reply reflects what the constructor reached.
            CommonData.CameraArray[request.id] = device;
            sendResponse(new ResponseCameraControl(device.IsInitialized == 1, messageOf(device.IsInitialized == 1 ? MSG_FOR_MULTI_LANGUAGE.WSK_MSG_INITIALIZED : MSG_FOR_MULTI_LANGUAGE.WSK_MSG_NOT_CONNECTED)));
        }

        /// <summary>
        /// The generic camera operations, on a Camera or an Hdvc; preset name, thumbnail, speed and
        /// home exist on Camera only.
        /// </summary>
        private void cameraControl(RequestCameraControl request)
        {
            Device.Device device = getDevice(request.id);
            Camera camera = device as Camera;
            Hdvc.Hdvc hdvc = device as Hdvc.Hdvc;
            // Projectors and unknown ids both end here and answer NOT_CONNECTED.
            if (camera == null && hdvc == null)
            {
                sendControlResponse(null, -1, null);
                return;
            }
            int ret = -1;
            string mesg = null;
            // Each case sets ret from the device call. A control name without a case leaves ret at
            // -1 and answers ERROR.
            switch (request.control)
            {
                case "pan": ret = camera != null ? camera.SetPanSpeed(request.value) : hdvc.SetPanSpeed(request.value); break;
                case "tilt": ret = camera != null ? camera.SetTiltSpeed(request.value) : hdvc.SetTiltSpeed(request.value); break;
                case "pantilt": ret = camera != null ? camera.SetPanTiltSpeed(request.value, request.value2) : hdvc.SetPanTiltSpeed(request.value, request.value2); break;
                case "zoomspeed": ret = camera != null ? camera.SetZoomSpeed(request.value) : hdvc.SetZoomSpeed(request.value); break;
                case "zoom": ret = camera != null ? camera.SetZoomPosition(request.value) : hdvc.SetZoomPosition(request.value); break;
                case "focus": ret = camera != null ? camera.SetFocusPosition(request.value) : hdvc.SetFocusPosition(request.value); break;
                case "focusauto": ret = camera != null ? camera.SetFocusAuto((int)request.value) : hdvc.SetFocusAuto((int)request.value); break;
                case "iris": ret = camera != null ? camera.SetIrisPosition(request.value) : hdvc.SetIrisPosition(request.value); break;
                case "irisauto": ret = camera != null ? camera.SetIrisAuto((int)request.value) : hdvc.SetIrisAuto((int)request.value); break;
                case "usercontrol": ret = camera != null ? camera.SetUserControl((int)request.value) : hdvc.SetUserControl((int)request.value); break;
                // Only a value of exactly 1 starts tracking; any other value stops it.
                case "tracking": ret = camera != null ? camera.SetTrackingAction(request.value == 1) : hdvc.SetTrackingAction(request.value == 1); break;
                case "target": ret = camera != null ? camera.SetTrackingTargetPos((ushort)request.position_x, (ushort)request.position_y) : hdvc.SetTrackingTargetPos((ushort)request.position_x, (ushort)request.position_y); break;
                case "center": ret = camera != null ? camera.SetControlCenterPos((ushort)request.position_x, (ushort)request.position_y) : hdvc.SetControlCenterPos((ushort)request.position_x, (ushort)request.position_y); break;
                case "angletype": ret = camera != null ? camera.SetAngleType((ushort)request.value) : hdvc.SetAngleType((ushort)request.value); break;
                case "gain": ret = camera != null ? camera.SetGain((int)request.value) : hdvc.SetGain((int)request.value); break;
                case "wb": ret = camera != null ? camera.SetWbValue((int)request.value) : hdvc.SetWbValue((int)request.value); break;
                case "shutter": ret = camera != null ? camera.SetShutter((int)request.value) : hdvc.SetShutter((int)request.value); break;
                case "nd": ret = camera != null ? camera.SetNDFilter((int)request.value) : hdvc.SetNDFilter((int)request.value); break;
                case "awb": ret = camera != null ? camera.SetAWB() : hdvc.SetAWB(); break;
                case "abb": ret = camera != null ? camera.SetABB() : hdvc.SetABB(); break;
                case "loadpreset": ret = camera != null ? camera.LoadPreset((ushort)request.value) : hdvc.LoadPreset((ushort)request.value); break;
                case "savepreset":
                    ret = camera != null ? camera.SavePreset((ushort)request.value) : hdvc.SavePreset((ushort)request.value);
                    // The preset image is refreshed only after the save has succeeded, and the
                    // response still reflects the save alone.
                    if (ret == (int)ERR_CODE.ERR_OK)
                    {
                        if (camera != null) camera.UpdatePresetImage((int)request.value);
                        else hdvc.UpdatePresetImage((int)request.value);
                    }
                    break;
                // Preset name, preset speed and home exist only on Camera, so an Hdvc gets -1 and
                // an ERROR answer.
                case "presetname": ret = camera != null ? camera.SetPresetName((int)request.value, request.name) : -1; break;
                case "presetthumbnail":
                    {
                        // Answered in the preset cell form "<length>*<name><base64 thumbnail>".
                        Tuple<string, string> preset = camera != null ? camera.GetPresetNameAndThumbnail((int)request.value) : null;
                        // A missing camera or an empty thumbnail leaves ret at -1. For example,
                        // the name "Door" with thumbnail data T gives the message "4*DoorT". The
                        // length prefix lets the client split the name from the Base64 that
                        // follows it.
                        if (preset != null && preset.Item2 != string.Empty)
                        {
                            ret = (int)ERR_CODE.ERR_OK;
                            mesg = preset.Item1.Length + "*" + preset.Item1 + preset.Item2;
                        }
                        break;
                    }
                case "presetspeed": ret = camera != null ? camera.SetPresetSpeed((int)request.value) : -1; break;
                case "home": ret = camera != null ? camera.SetPresetToHome() : -1; break;
                // The click positions are cast to uint for PtzClick but passed unchanged to
                // SubClick.
                case "ptzclick": ret = camera != null ? camera.PtzClick((uint)request.position_x, (uint)request.position_y, request.view_x, request.view_y) : hdvc.PtzClick((uint)request.position_x, (uint)request.position_y, request.view_x, request.view_y); break;
                case "subclick": ret = camera != null ? camera.SubClick(request.position_x, request.position_y, request.view_x, request.view_y) : hdvc.SubClick(request.position_x, request.position_y, request.view_x, request.view_y); break;
                case "calibrationbtnclick": ret = camera != null ? camera.CalibrationBtnClick(request.view_x, request.view_y, request.sub_view_x, request.sub_view_y) : hdvc.CalibrationBtnClick(request.view_x, request.view_y, request.sub_view_x, request.sub_view_y); break;
                case "calibrationsubclick": ret = camera != null ? camera.CalibrationSubClick((uint)request.value, (uint)request.position_x, (uint)request.position_y) : hdvc.CalibrationSubClick((uint)request.value, (uint)request.position_x, (uint)request.position_y); break;
                case "calibrationsubconfirm": ret = camera != null ? camera.CalibrationSubConfirm((ushort)request.value) : hdvc.CalibrationSubConfirm((ushort)request.value); break;
                case "calibrationsubcancel": ret = camera != null ? camera.CalibrationSubCancel() : hdvc.CalibrationSubCancel(); break;
                case "calibrationsubupdate": ret = camera != null ? camera.CalibrationSubUpdate() : hdvc.CalibrationSubUpdate(); break;
                case "calibrationok": ret = camera != null ? camera.CalibrationOK((ushort)request.value) : hdvc.CalibrationOK((ushort)request.value); break;
            }
            sendControlResponse(device, ret, mesg);
        }

        /// <summary>
        /// Runs the operation on every HDVC of the id list; false when the list is empty, an id is
        /// not an HDVC or an operation fails.
        /// </summary>
        private bool forEachHdvc(ArrayList idList, Func<Hdvc.Hdvc, int> operation)
        {
            // The result starts false for an empty list. The && skips the operation for a non-HDVC
            // id, and after a failure the loop still runs the operation on later HDVCs.
            bool result = idList.Count > 0;
            foreach (object id in idList)
            {
                Hdvc.Hdvc hdvc = getDevice(Convert.ToUInt16(id)) as Hdvc.Hdvc;
                result &= hdvc != null && operation(hdvc) == 0;
            }
            return result;
        }

        /// <summary>
        /// The power state the thumbnail poll recorded for each id that has one.
        /// </summary>
        private CameraPowerState[] getPowerStates(ushort[] idList)
        {
            List<CameraPowerState> states = new List<CameraPowerState>();
            foreach (ushort id in idList)
            {
                // Ids without a recorded state are left out, so the array can be shorter than
                // idList. Only the text "on" maps to true.
                string power = CommonData.SnapshotManager.GetPowerState(id);
                if (power != null) states.Add(new CameraPowerState { camera_id = id, camera_power = power == "on" });
            }
            return states.ToArray();
        }

        /// <summary>
        /// Clips the faces found in a Base64 image through the tracking library of an initialised camera.
        /// </summary>
        private unsafe void clipFaceImage(RequestClipFaceImage request)
        {
            ResponseClipFaceImage response = new ResponseClipFaceImage(false);
            try
            {
                // A body that is not valid Base64 throws here and is logged, and the answer is
                // false.
                byte[] source = Convert.FromBase64String(request.content);
                // The first initialised Camera in CameraArray lends its tracking library. If there
                // is none, the response stays false.
                Camera camera = CommonData.CameraArray.Values.OfType<Camera>().FirstOrDefault(c => c.IsInitialized == 1);
                if (camera != null)
                {
                    CAutoTrackingLib_Wrapper library = camera.TrackingLib;
                    int count = 0;
                    // The native call fills these pointers; they start null and are read only
                    // after ERR_OK.
                    int* x = null, y = null, width = null, height = null, sizes = null;
                    sbyte* images = null;
                    // The source bytes are pinned for the native call. That call returns the face
                    // count and pointers to per-face arrays of position, size and byte length.
                    fixed (byte* pSource = source)
                    {
                        if (library.ClipFaceImage((sbyte*)pSource, source.Length, &count, &x, &y, &width, &height, &images, &sizes) == (int)ERR_CODE.ERR_OK)
                        {
                            response = new ResponseClipFaceImage(true);
                            response.data_list = new FaceImage[count];
                            // The face images lie back to back in one buffer, so offset advances
                            // by each image's size. For example, sizes 100 and 250 place the
                            // second image at byte 100.
                            int offset = 0;
                            for (int i = 0; i < count; i++)
                            {
                                byte[] image = new byte[sizes[i]];
                                Marshal.Copy((IntPtr)(images + offset), image, 0, sizes[i]);
                                offset += sizes[i];
                                response.data_list[i] = new FaceImage { position_x = x[i], position_y = y[i], width = width[i], height = height[i], face_contents = Convert.ToBase64String(image) };
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. The client always gets a response, which is false
                // unless the library call succeeded.
                CommonHelper.RecLog("ClipFaceImage is failed:" + ex.Message, (ushort)LogLevel.ERROR);
            }
            sendResponse(response);
        }
    }
}

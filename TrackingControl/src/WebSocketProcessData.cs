/*
 * Handles the database-side commands that arrive over the WebSocket connection, inside one switch
 * keyed on the command name. Each case deserializes the JSON message into its request type, calls
 * one or more DAL methods, wraps the outcome in a response object and sends it back through
 * sendResponse. Read commands count as successful when the DAL returns a non-null value; most edit
 * commands go through sendEditTable, which turns a DbOperationResult into a success flag and a
 * message key via isSuccess and dbMessage. Two cases also change process-wide state: CameraCheck
 * replaces CommonValue.CheckedCameraIdList and a successful router-address edit re-initializes
 * CommonData.SdiRouterControl.
 */
using System;
using System.Collections;
using TrackingControl.Common;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Request.DBControl;
using TrackingControl.Common.Model.Request.SceneFile;
using TrackingControl.Common.Model.Response;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;
using TrackingControl.Database.Dal.Projector;

namespace TrackingControl
{
    public partial class WebSocketProcess
    {
        /// <summary>
        /// Returns false when the command is not handled here.
        /// </summary>
        private bool DoDataCommand(string command, string message)
        {
            // Every handled case sends exactly one response and returns true; only the default
            // branch sends nothing.
            switch (command)
            {
                case "GetCamera":
                    {
                        // The requested page is echoed back in the response so the client can
                        // match the list to the page it asked for.
                        var request = deserialize<RequestGetCamera>(message);
                        // Any flag reads the whole list; "CheckDb" reads it from the file at path.
                        MCamera[] list = string.IsNullOrEmpty(request.commandFlg)
                            ? CameraDal.GetCameraList(request.page, request.query, request.data_num)
                            : CameraDal.GetCameraAllList(request.page, request.query, request.data_num, request.commandFlg, request.path);
                        // A null list from the DAL becomes a failed response that still carries
                        // the page number.
                        sendResponse(new ResponseGetCamera(list != null, list, request.page));
                        return true;
                    }
                case "EditCamera":
                    {
                        var request = deserialize<RequestEditCamera>(message);
                        // Port, height and distance travel as strings in MCamera, so the numeric
                        // request fields are converted with ToString here; an empty id becomes 0
                        // through toId.
                        var camera = new MCamera(toId(request.id), request.name, request.ip_address, request.port_no.ToString(),
                            request.login, request.password, request.zoom, request.height.ToString(), request.distance.ToString(),
                            request.angle_mode, request.angle_zoom);
                        // The request's method decides both what EditCamera does and which failure
                        // text dbMessage falls back to.
                        sendEditTable(command, CameraDal.EditCamera(camera, request.method), request.method);
                        return true;
                    }
                case "EditValnoLinCamera":
                    {
                        var request = deserialize<RequestEditValnoLinCamera>(message);
                        // A missing main port is passed on as the text "null", while a missing sub
                        // port is passed on as a null reference; the two fields are built
                        // differently.
                        var camera = new MCamera(toId(request.id), request.name, request.camera_type, request.ip_address,
                            request.port_no == null ? "null" : request.port_no.ToString(), request.login, request.password,
                            request.frame, request.zoom, request.height.ToString(), request.distance.ToString(),
                            request.angle_mode, request.angle_zoom, request.sub_name, request.sub_ip_address,
                            request.sub_port_no == null ? null : request.sub_port_no.ToString(), request.sub_login, request.sub_password,
                            request.image_path, request.thumnail_image, request.main_thumnail_image, request.preset_color,
                            request.image_capture_type, request.sdi_channel_no);
                        sendEditTable(command, CameraDal.EditCamera(camera, request.method), request.method);
                        return true;
                    }
                case "GetControl":
                    {
                        var request = deserialize<RequestGetControl>(message);
                        // Control lists have no flag-based variant, unlike GetCamera.
                        MControl[] list = ControlDal.GetControlList(request.page, request.query, request.data_num);
                        sendResponse(new ResponseGetControl(list != null, list, request.page));
                        return true;
                    }
                case "EditControl":
                    {
                        var request = deserialize<RequestEditControl>(message);
                        // The id is passed straight through here rather than through toId.
                        var control = new MControl(request.id, request.host_name, request.port_no, request.description);
                        sendEditTable(command, ControlDal.EditControl(control, request.method), request.method);
                        return true;
                    }
                case "GetUser":
                    {
                        var request = deserialize<RequestGetUser>(message);
                        MUser[] list = UserDal.GetUserList(request.page, request.query, request.data_num);
                        sendResponse(new ResponseGetUser(list != null, list, request.page));
                        return true;
                    }
                case "EditUser":
                    {
                        var request = deserialize<RequestEditUser>(message);
                        var user = new MUser();
                        // A missing id becomes 0 through toId.
                        user.id = toId(request.id);
                        user.login_id = request.login_id;
                        user.login_password = request.login_password;
                        user.user_authority_id = request.user_authority_id;
                        // Each camera id is converted to ushort, so a list such as [3, 7] becomes
                        // {3, 7}; Convert.ToUInt16 throws OverflowException for a value outside 0
                        // to 65535, and a null list stays null.
                        user.SetCameraID(request.camera_id_list == null ? null : Array.ConvertAll(request.camera_id_list, Convert.ToUInt16));
                        sendEditTable(command, UserDal.EditUser(user, request.method), request.method);
                        return true;
                    }
                case "GetAdministratorUserCount":
                    // The success flag is always true here, whatever count the DAL returns.
                    sendResponse(new ResponseGetAdministratorUserCount(true, UserDal.GetAdministratorUserCount()));
                    return true;
                case "GetUserProfile":
                    {
                        // A null profile from the DAL marks the response as failed.
                        string profile = UserDal.GetUserProfile(deserialize<RequestGetUserProfile>(message).id);
                        sendResponse(new ResponseGetUserProfile(profile != null, profile));
                        return true;
                    }
                case "EditUserPositionProfile":
                    {
                        var request = deserialize<RequestEditUserPositionProfile>(message);
                        // The method is fixed to "edit", so a failure that dbMessage does not map
                        // to a specific key reports the edit-failed message.
                        sendEditTable(command, UserDal.EditUserPositionProfile(request.id, request.user_profile), "edit");
                        return true;
                    }
                case "GetCategory":
                    {
                        var request = deserialize<RequestGetCategory>(message);
                        MCameraCategory[] list = CategoryDal.GetCategoryList(request.page, request.query, request.data_num);
                        sendResponse(new ResponseGetCategory(list != null, list, request.page));
                        return true;
                    }
                case "EditCategory":
                    {
                        var request = deserialize<RequestEditCategory>(message);
                        // The camera id list is handed to the category as received, without
                        // conversion.
                        var category = new MCameraCategory(toId(request.id), request.name, request.camera_id_list);
                        sendEditTable(command, CategoryDal.EditCategory(category, request.method), request.method);
                        return true;
                    }
                case "GetCategoryCameraList":
                    {
                        // Returns the camera ids that belong to the requested category; null means
                        // failure.
                        ushort[] list = CameraDal.GetCategoryCameraList(deserialize<RequestGetCategoryCameraList>(message).category);
                        sendResponse(new ResponseGetCategoryCameraList(list != null, list));
                        return true;
                    }
                case "GetCameraIDAndName":
                    {
                        CameraIdAndName[] list = CameraDal.GetCameraIDAndName(deserialize<RequestGetCameraIDAndName>(message).category_id);
                        sendResponse(new ResponseGetCameraIDAndName(list != null, list));
                        return true;
                    }
                case "CameraCheck":
                    // The id list is copied into a new ArrayList that replaces the shared
                    // checked-camera list outright, and the command always reports success.
                    CommonValue.CheckedCameraIdList = new ArrayList(deserialize<RequestCameraCheck>(message).id_list);
                    sendResponse(new ResponseCommand(command, true));
                    return true;
                case "GetFaceRecognition":
                    {
                        var request = deserialize<RequestGetFaceRecognition>(message);
                        MFaceRecognition[] list = FaceRecognitionDal.GetFaceRecognitionList(request.page, request.query, request.data_num);
                        sendResponse(new ResponseGetFaceRecognition(list != null, list, request.page));
                        return true;
                    }
                case "EditFaceRecognition":
                    {
                        var request = deserialize<RequestEditFaceRecognition>(message);
                        // As with the other edit cases, an absent id becomes 0 through toId.
                        var face = new MFaceRecognition(toId(request.id), request.target_name, request.face_contents);
                        sendEditTable(command, FaceRecognitionDal.EditFaceRecognition(face, request.method), request.method);
                        return true;
                    }
                case "EditPreset":
                    {
                        var request = deserialize<RequestEditPreset>(message);
                        // When the id list is empty the loop never runs and this starting value is
                        // what gets reported.
                        DbOperationResult result = DbOperationResult.DB_RESULT_SUCCESS;
                        // The same preset, image, control and name are written to every camera id
                        // in the request.
                        foreach (object id in request.id)
                        {
                            // Ids arrive as untyped JSON values, so each one is converted to
                            // ushort before the DAL call.
                            result = CameraDal.EditPreset(Convert.ToUInt16(id), request.preset, request.imageId, request.control, request.name);
                            // The loop stops at the first failure; ids earlier in the list have
                            // already been passed to EditPreset, and later ids are skipped.
                            if (!isSuccess(result)) break;
                        }
                        // Only the last result is reported, under the fixed method "edit".
                        sendEditTable(command, result, "edit");
                        return true;
                    }
                case "GetPreset_":
                    {
                        var request = deserialize<RequestGetPreset>(message);
                        // Both id and index are passed to the DAL as strings; the DAL returns a
                        // pair of the preset list and its result code.
                        var result = CameraDal.GetPresetList(Convert.ToString(request.id), Convert.ToString(request.index));
                        // Success comes from the result code in Item2, not from whether the list
                        // is null.
                        sendResponse(new ResponseGetPreset(isSuccess(result.Item2), result.Item1));
                        return true;
                    }
                case "GetPresetByCameraIdAndNum":
                    {
                        var request = deserialize<RequestGetPresetByCameraIdAndNum>(message);
                        // The preset index is sent to the DAL as text; a null preset marks the
                        // response as failed.
                        string preset = CameraDal.GetPresetByCameraIdAndNum(request.camera_id, request.preset_index.ToString());
                        sendResponse(new ResponseGetPresetByCameraIdAndNum(preset != null, preset));
                        return true;
                    }
                case "GetPresetMap":
                    {
                        // Returns the preset map of one camera id; null means failure.
                        ArrayList list = CameraDal.GetPresetMap(deserialize<RequestGetPresetMap>(message).id);
                        sendResponse(new ResponseGetPresetMap(list != null, list));
                        return true;
                    }
                case "GetPresetIndexMap":
                    {
                        ArrayList list = CameraDal.GetPresetIndexMap(deserialize<RequestGetPresetIndexMap>(message).id);
                        sendResponse(new ResponseGetPresetIndexMap(list != null, list));
                        return true;
                    }
                case "EditPresetGroup":
                    {
                        var request = deserialize<RequestEditPresetGroup>(message);
                        // Builds the group from the request fields together with its category id.
                        var group = new PresetGroup(request.preset_group_id, request.preset_group_name, request.preset_group_color,
                            request.preset_group_size, request.preset_group_position, request.preset_group_thumbnail, request.m_category_id);
                        PresetGroup outGroup;
                        // The group's preset data is turned into an array only when present; the
                        // DAL hands back the stored group through outGroup.
                        DbOperationResult result = PresetGroupDal.EditPresetGroup(group, request.method,
                            request.group_preset_data == null ? null : request.group_preset_data.ToArray(), out outGroup);
                        // Uses its own response type instead of sendEditTable so that the stored
                        // group can be returned alongside the success flag and message.
                        sendResponse(new ResponseEditPresetGroup(command, isSuccess(result), dbMessage(result, request.method), outGroup));
                        return true;
                    }
                case "EditPresetGroupPosition":
                    {
                        var request = deserialize<RequestEditPresetGroupPosition>(message);
                        sendEditTable(command, PresetGroupDal.EditPresetGroupPosition(request.preset_group_id, request.preset_group_position), "edit");
                        return true;
                    }
                case "GetGroupPreset":
                    {
                        // The group id is kept so it can be echoed back with the preset list.
                        ushort groupId = deserialize<RequestGetGroupPreset>(message).group_id;
                        PresetGroupPreset[] list = PresetGroupDal.GetAllPresetByGroupId(groupId);
                        // A null preset list marks the response as failed but still carries the
                        // requested group id.
                        sendResponse(new ResponseGetGroupPreset(list != null, list, groupId));
                        return true;
                    }
                case "GetPresetGroup":
                    {
                        PresetGroup[] list = PresetGroupDal.GetAllPresetGroup(deserialize<RequestGetPresetGroup>(message).category_id);
                        sendResponse(new ResponseGetPresetGroup(list != null, list));
                        return true;
                    }
                case "GetGroupSetting":
                    {
                        ushort categoryId = deserialize<RequestGetGroupSetting>(message).category_id;
                        // Success depends only on the category setting being found.
                        PresetGroupSetting setting = CategoryDal.GetCategorySetting(categoryId);
                        // The preset groups and camera groups of the category are fetched and sent
                        // even when the setting lookup returns null.
                        sendResponse(new ResponseGetGroupSetting(setting != null, categoryId, setting,
                            PresetGroupDal.GetAllPresetGroup(categoryId), CameraGroupDal.GetAllCameraGroup(categoryId)));
                        return true;
                    }
                case "GetCategorySetting":
                    {
                        PresetGroupSetting setting = CategoryDal.GetCategorySetting(deserialize<RequestGetCategorySetting>(message).category_id);
                        sendResponse(new ResponseGetCategorySetting(setting != null, setting));
                        return true;
                    }
                case "EditCameraGroup":
                    {
                        var request = deserialize<RequestEditCameraGroup>(message);
                        // The camera group ties a camera id to a category, together with its name,
                        // color, size, position and icon type.
                        var group = new CameraGroup(request.camera_group_id, request.camera_group_name, request.camera_group_color,
                            request.camera_group_size, request.camera_group_position, request.camera_group_icon_type,
                            request.m_camera_id, request.m_category_id);
                        CameraGroup outGroup;
                        // The group returned through outGroup is discarded; the client gets only
                        // the success flag and message.
                        sendEditTable(command, CameraGroupDal.EditCameraGroup(group, request.method, out outGroup), request.method);
                        return true;
                    }
                case "EditCameraGroupPosition":
                    {
                        var request = deserialize<RequestEditCameraGroupPosition>(message);
                        sendEditTable(command, CameraGroupDal.EditCameraGroupPosition(request.camera_group_id, request.camera_group_position), "edit");
                        return true;
                    }
                case "ClearAllGroup":
                    // Reports only a success flag for the category; no message key is attached.
                    sendResponse(new ResponseCommand(command, isSuccess(PresetGroupDal.ClearAllGroupItem(deserialize<RequestClearAllGroup>(message).category_id))));
                    return true;
                case "EditShortcut":
                    {
                        var request = deserialize<RequestEditShortcut>(message);
                        // The DAL returns a pair: the result code in Item1 and the data sent back
                        // to the client in Item2.
                        var result = ShortCutDal.EditShortcut(request.keyboard, request.joystick, request.method);
                        sendResponse(new ResponseEditShortcut(isSuccess(result.Item1), result.Item2));
                        return true;
                    }
                case "EditImageCaptureDevice":
                    {
                        var request = deserialize<RequestEditImageCaptureDevice>(message);
                        // Item2 of the returned pair carries the stored capture-device settings,
                        // which are read back below.
                        var result = ShortCutDal.EditImageCaputreDevice(request.sdiRouterAddress, request.usbVideoDevice,
                            request.usbVideoResolution, request.usbVideoFrameReate, request.method);
                        // The router is opened on the new address as at start, port 80.
                        if (isSuccess(result.Item1) && request.method == "editSdiRouterAddress")
                        {
                            // The address is taken from the stored settings returned by the DAL
                            // rather than from the request.
                            CommonData.SdiRouterControl.Init(result.Item2.sdiRouterAddress, 80);
                        }
                        // The request's method is passed on, so a failure not mapped to a specific
                        // key and with a method other than add, edit or remove reports the unknown
                        // message.
                        sendEditTable(command, result.Item1, request.method);
                        return true;
                    }
                case "EditCameraJoystick":
                    {
                        // The list replaces every joystick assignment.
                        var request = deserialize<RequestEditCameraJoystick>(message);
                        // Stays "remove" when the delete fails or the list is empty, so the
                        // reported failure text then refers to the delete step.
                        string method = "remove";
                        // Clears all existing assignments before any new one is written.
                        DbOperationResult result = JoystickDal.DeleteJoystickList() ? DbOperationResult.OK : DbOperationResult.ERROR;
                        // Example: if the delete succeeds and the second of three adds fails, the
                        // loop breaks on the next pass and the response reports the add failure.
                        foreach (MJoystickCamera joystick in request.joystickidlist)
                        {
                            // Checked at the top of each pass, so a failed delete stops the loop
                            // before any add and a failed add stops it before the next one.
                            if (!isSuccess(result)) break;
                            // Set before each add so a failing add is reported as an add failure.
                            method = "add";
                            result = JoystickDal.EditJoystickCamera(joystick, method);
                        }
                        // Assignments added before a failing one have already been written.
                        sendEditTable(command, result, method);
                        return true;
                    }
                case "CameraJoystickCheckExistRecord":
                    {
                        // ack: another assignment already uses this joystick.
                        var request = deserialize<RequestCameraJoystickCheckExistRecord>(message);
                        // The camera id is sent as text together with the record id and method;
                        // the DAL's boolean becomes the response's success flag as is.
                        sendResponse(new ResponseCommand(command,
                            JoystickDal.checkExistRecord(request.joystick_id, request.camera_id.ToString(), request.id, request.method)));
                        return true;
                    }
                case "CameraZoomSpeedState":
                    {
                        var request = deserialize<RequestCameraZoomSpeedState>(message);
                        bool ok = true;
                        // Unlike EditPreset, the loop does not stop on a failure; every camera in
                        // the list is attempted.
                        foreach (object id in request.cameraList)
                        {
                            // A non-zero state turns the setting on and zero turns it off; one
                            // failure makes the combined flag false for good.
                            ok &= isSuccess(CameraDal.SetCameraZoomSpeedState(Convert.ToInt32(id), request.state != 0));
                        }
                        // An empty camera list reports success.
                        sendResponse(new ResponseCommand(command, ok));
                        return true;
                    }
                case "GetCameraZoomSpeedState":
                    // The success flag is always true, whatever state the DAL returns.
                    sendResponse(new ResponseGetCameraZoomSpeedState(true,
                        CameraDal.GetCameraZoomSpeedState(deserialize<RequestGetCameraZoomSpeedState>(message).id)));
                    return true;
                case "GetStepOperation":
                    {
                        // A null array from the DAL marks the response as failed.
                        int[] state = ControlDal.GetStepOperation();
                        sendResponse(new ResponseGetStepOperation(state != null, state));
                        return true;
                    }
                case "RegisterSceneFile":
                    {
                        var request = deserialize<RequestRegisterSceneFile>(message);
                        // The DAL returns 0 when the scene file is stored; any other value is
                        // reported as failure.
                        sendResponse(new ResponseCommand(command, SceneFileDal.SetSceneFile(request.name, request.content) == 0));
                        return true;
                    }
                case "MainImage":
                    {
                        // Item2 of the returned pair is the thumbnail image id as text.
                        string imageId = CameraDal.GetDeviceThumbnailImageId(toId(deserialize<RequestMainImage>(message).id)).Item2;
                        // An empty id skips the lookup; otherwise the id text is converted to int,
                        // which throws if it is not numeric.
                        var image = imageId == "" ? null : ProjectorDal.GetThumbnailImage(Convert.ToInt32(imageId));
                        // Sends the thumbnail only when the image record exists; otherwise the
                        // response fails with no image.
                        sendResponse(new ResponseMainImage(image != null, image == null ? null : image.thumnail));
                        return true;
                    }
                case "GetPtzccActivationStatus":
                    {
                        // A status of -1 is reported as failure; every other value counts as
                        // success.
                        int status = CommonData.GetPtzccActivationStatus();
                        var response = new ResponseGetPtzccActivationStatus(status != -1, new ArrayList());
                        // The raw status is sent in state as well, whatever its value.
                        response.state = status;
                        sendResponse(response);
                        return true;
                    }
                default:
                    // Unknown commands send nothing and leave the message unread.
                    return false;
            }
        }

        /// <summary>
        /// Table ids come as JSON numbers or text; none (add) is 0.
        /// </summary>
        private static int toId(object id)
        {
            // Convert.ToInt32 accepts both numbers and numeric text, so 12 and "12" both give 12;
            // a fractional number is rounded to the nearest even value, so 2.5 gives 2, and
            // non-numeric text throws.
            return id == null ? 0 : Convert.ToInt32(id);
        }

        /// <summary>
        /// Shared by most edit commands so that they all report results in the same shape: the
        /// command name, a success flag and a message key.
        /// </summary>
        private void sendEditTable(string command, DbOperationResult result, string method)
        {
            // The command name is echoed so the client can tell which edit the result belongs to.
            sendResponse(new ResponseEditTable(command, isSuccess(result), dbMessage(result, method)));
        }

        /// <summary>
        /// Each DAL names its success differently; every success name is Success (0).
        /// </summary>
        private static bool isSuccess(DbOperationResult result)
        {
            // Any other value, including every error code, counts as failure.
            return result == DbOperationResult.Success;
        }

        /// <summary>
        /// The DBC_MSG text of a DAL result.
        /// </summary>
        private static string dbMessage(DbOperationResult result, string method)
        {
            // The checks below run in order, so specific failure groups win over the method-based
            // fallback.
            MSG_FOR_MULTI_LANGUAGE msg;
            // Example: UserDuplicated from an "add" request maps to the duplicate message, not the
            // add-failed one, while ERROR matches no group and from a "remove" request maps to the
            // delete-failed message.
            if (isSuccess(result))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_OK;
            else if (isOneOf(result, DbOperationResult.UserDuplicated, DbOperationResult.ErrorSameRecordData))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_USER_DUPLICATED;
            else if (isOneOf(result, DbOperationResult.CategoryDuplicated, DbOperationResult.CAMERA_CATEGORY_EXIST))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_CATEGORY_DUPLICATED;
            else if (isOneOf(result, DbOperationResult.ControlDuplicated, DbOperationResult.CROSS_ALREADY_EXIST))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_CONTROL_DUPLICATED;
            else if (isOneOf(result, DbOperationResult.NotExist, DbOperationResult.NOT_EXIST, DbOperationResult.ErrorNotSameId,
                DbOperationResult.CAMERA_CATEGORY_NOT_FIND, DbOperationResult.PRIVILEGE_NOT_FIND, DbOperationResult.dbNoRecord))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_NOT_EXIST;
            else if (isOneOf(result, DbOperationResult.CanNotConnectDb, DbOperationResult.DB_CONNECT_ERROR, DbOperationResult.CONNECT_TO_DATABSE_ERROR,
                DbOperationResult.ErrorAccessDb, DbOperationResult.DB_RESULT_ERROR_CONNECT, DbOperationResult.dbOperationErrorConn))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_CANNOT_CONNECT_DB;
            else if (isOneOf(result, DbOperationResult.InvalidImage, DbOperationResult.SIZE_OVER))
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_INVALID_IMAGE;
            else if (method == "add")
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_ADD_FAILED;
            else if (method == "edit")
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_EDIT_FAILED;
            else if (method == "remove")
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_DELETE_FAILED;
            else
                msg = MSG_FOR_MULTI_LANGUAGE.DBC_MSG_UNKNOWN;
            // ToString on the enum value gives the member name, so the client receives a key such
            // as DBC_MSG_ADD_FAILED rather than a number.
            return msg.ToString();
        }

        /// <summary>
        /// The params list lets callers pass any number of codes inline; an empty list always gives
        /// false.
        /// </summary>
        private static bool isOneOf(DbOperationResult result, params DbOperationResult[] list)
        {
            // Array.IndexOf returns -1 when the code is absent, so any index of zero or more means
            // a match.
            return Array.IndexOf(list, result) >= 0;
        }
    }
}

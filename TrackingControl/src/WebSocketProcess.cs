/*
 * Serves one WebSocket client. DoProcess reads only the command name first, then lets the matching
 * handler deserialize the whole message into its own request class. A login gate guards every
 * command except Login and Logout. The data, camera and device handlers are tried in that order,
 * and the first one that returns true owns the command. softwareType and the current user are
 * static, so the latest login on any connection sets them for all connections.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Fleck;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Notify;
using TrackingControl.Common.Model.Request.LoginLogout;
using TrackingControl.Common.Model.Response;
using TrackingControl.Control;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace TrackingControl
{
    /// <summary>
    /// Handles the requests of one client connection.
    /// </summary>
    public partial class WebSocketProcess
    {
        /// <summary>
        /// true: the tracking software logged in (tracking init); false: camera control only.
        /// </summary>
        public static bool softwareType;

        private IWebSocketConnection socket;
        /// <summary>
        /// MaxJsonLength is raised from the serializer default so that large requests, such as
        /// Base64 images, can be parsed.
        /// </summary>
        private JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };

        /// <summary>
        /// This connection's image timers by camera id; StopTimer stops and clears them.
        /// </summary>
        private Dictionary<ushort, ImageNotifyTimer> imageTimers = new Dictionary<ushort, ImageNotifyTimer>();
        /// <summary>
        /// Keyed by camera id, so a connection holds at most one sub-image timer per camera.
        /// </summary>
        private Dictionary<ushort, SubImageNotifyTimer> subImageTimers = new Dictionary<ushort, SubImageNotifyTimer>();

        public bool LoginFlag { get; private set; }
        public ushort[] ThumbnailNotifyID { get; private set; }

        public WebSocketProcess(IWebSocketConnection socket)
        {
            this.socket = socket;
        }

        /// <summary>
        /// Parses the envelope, then dispatches on its command. Only Login and Logout are served
        /// before login.
        /// </summary>
        public void DoProcess(string message)
        {
            CommandBase request = null;
            try
            {
                // Deserializing into CommandBase only extracts the command name. A malformed
                // message is logged and answered below with a default ResponseCommand.
                request = (CommandBase)serializer.Deserialize(message, typeof(CommandBase));
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Request parse failed : " + ex.Message, (ushort)LogLevel.WARNING);
            }
            if (request == null || request.command == null)
            {
                CommonHelper.RecLog("Request without command", (ushort)LogLevel.WARNING);
                sendResponse(new ResponseCommand());
                return;
            }

            try
            {
                if (request.command == "Login")
                {
                    doLogin(deserialize<RequestLogin>(message));
                    return;
                }
                if (request.command == "Logout")
                {
                    // Logout is acknowledged even when the connection was not logged in, and its
                    // timers are stopped and cleared.
                    LoginFlag = false;
                    StopTimer();
                    sendResponse(new ResponseCommand(request.command, true));
                    return;
                }
                if (!LoginFlag)
                {
                    CommonHelper.RecLog("Not logged in : " + request.command, (ushort)LogLevel.WARNING);
                    sendResponse(new ResponseCommand(request.command, false));
                    return;
                }

                // Each handler returns false for a command it does not handle. A command that none
                // of them claims falls through to the Unknown command nack below.
                if (DoDataCommand(request.command, message)) return;
                if (DoCameraCommand(request.command, message)) return;
                if (DoDeviceCommand(request.command, message)) return;
            }
            catch (Exception ex)
            {
                // A body that does not fit its request class, or a failed handler, is answered nack.
                CommonHelper.RecLog("Command " + request.command + " failed : " + ex.Message, (ushort)LogLevel.ERROR);
                sendResponse(new ResponseCommand(request.command, false));
                return;
            }

            CommonHelper.RecLog("Unknown command : " + request.command, (ushort)LogLevel.WARNING);
            sendResponse(new ResponseCommand(request.command, false));
        }

        /// <summary>
        /// A late client gets the states ComWebApp only broadcasts on change.
        /// </summary>
        private void doLogin(RequestLogin request)
        {
            // When authentication fails, the default ResponseLogin is sent and the login state is
            // not set.
            MUser user = UserDal.AuthUser(request.login, request.password);
            if (user == null)
            {
                sendResponse(new ResponseLogin());
                return;
            }
            LoginFlag = true;
            CommonValue.currentUserInfor = user;
            // Only the text "true", in any letter case, counts; null or any other value gives
            // false.
            softwareType = "true".Equals(request.softwareType, StringComparison.OrdinalIgnoreCase);
            sendResponse(new ResponseLogin(true, user));

            // These notifications go out after the login response and on this socket only. The
            // client thus starts with the current application, connection, camera list and
            // activation states.
            WebSocketProcessDalPart.sendData(socket, CommandControl.NotifyApplicationState(), (ushort)LogLevel.COMMUNICATION);
            WebSocketProcessDalPart.sendData(socket, CommandControl.NotifyConnectionState(), (ushort)LogLevel.COMMUNICATION);
            WebSocketProcessDalPart.sendData(socket, CommandControl.SerializeCommand(new NotifyCameraList(CameraDal.GetAllCameraID())), (ushort)LogLevel.COMMUNICATION);
            WebSocketProcessDalPart.sendData(socket, CommandControl.NotifyPtzccActivationStatus(CommonData.GetPtzccActivationStatus()), (ushort)LogLevel.COMMUNICATION);
        }

        /// <summary>
        /// Stops this connection's image timers.
        /// </summary>
        public void StopTimer()
        {
            foreach (ImageNotifyTimer timer in imageTimers.Values) timer.Stop();
            // Clearing after stopping lets a later Image or SubImage request create a fresh timer
            // for the same id.
            imageTimers.Clear();
            foreach (SubImageNotifyTimer timer in subImageTimers.Values) timer.Stop();
            subImageTimers.Clear();
        }

        private T deserialize<T>(string message)
        {
            return serializer.Deserialize<T>(message);
        }

        private void sendResponse(object response)
        {
            WebSocketProcessDalPart.sendData(socket, CommandControl.SerializeCommand(response), (ushort)LogLevel.COMMUNICATION);
        }
    }
}

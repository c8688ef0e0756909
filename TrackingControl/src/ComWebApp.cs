/*
 * Runs a Fleck WebSocket server that hands each connection's text messages to its own
 * WebSocketProcess and, on timers, pushes JSON or binary notifications to every logged-in client.
 * The constructor resets shared CommonValue state. Start opens the listener, then always starts
 * the state timer and starts four more timers only when MasterControl is set. Each timer handler
 * has its own busy flag, so a tick that arrives while the previous one still runs returns at once.
 * Most handlers keep the last JSON they sent and send again only when it changes. onOpen and
 * deleteSocket keep socketProcess and CommonValue.SocketList in step, and sendData walks that list
 * to find recipients.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using TrackingControl.Common.Helper;
using Fleck;
using TrackingControl.Common;
using TrackingControl.Database;
using System.Timers;
using System.Linq;
using System.Collections;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;
using TrackingControl.Common.Model.Notify;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Hdvc;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl
{
    public class ComWebApp
    {
        /// <summary>
        /// Maps ConnectionInfo.Id to its processor, and the map itself is the lock object. Entries
        /// are added in onOpen and removed in deleteSocket.
        /// </summary>
        private Dictionary<Guid, WebSocketProcess> socketProcess;
        private WebSocketServer server;
        /// <summary>
        /// Null until Start. System.Timers.Timer raises Elapsed on a thread-pool thread, so these
        /// handlers run off the socket threads.
        /// </summary>
        private System.Timers.Timer stateNotifyTimer;
        /// <summary>
        /// True while a state tick runs. It is set and cleared inside the handler without a lock.
        /// </summary>
        private bool isProcessingStateNotify;
        /// <summary>
        /// Null at first, so the first comparison always differs and the first application state is
        /// sent.
        /// </summary>
        private string lastAppStateJson;
        private string lastConnectStateJson;
        private System.Timers.Timer cameraListNotifyTimer;
        private bool isProcessingCameraListNotify;
        private string lastCameraListJson;
        /// <summary>
        /// Ids from the last camera list that was sent. While this is null, the first list is sent
        /// without any per-camera setting notices.
        /// </summary>
        private ushort[] lastCameraList;
        private System.Timers.Timer cameraCategoryNotifyTimer;
        private bool isProcessingCameraCategoryNotify;
        private System.Timers.Timer snapshotControlTimer;
        /// <summary>
        /// Created only when MasterControl is set, and it fires every 5000 ms rather than at
        /// StateInterval.
        /// </summary>
        private System.Timers.Timer ptzccActivationStatusTimer;
        private bool isProcessingSnapshotControl;

        /// <summary>
        /// Static, so every instance shares it. DateTime.MinValue means nothing has been loaded
        /// yet, and that makes the first PTZCC tick send at once.
        /// </summary>
        static DateTime licenseLoadedAt = DateTime.MinValue;

        /// <summary>
        /// Builds the server object but does not listen; Start must follow. The constructor
        /// replaces CommonValue.SocketList with an empty list and sets lastUpdatedStateJson to
        /// null, which Start later replaces with a dictionary.
        /// </summary>
        public ComWebApp(string serverAddress)
        {
            CommonValue.SocketList = new List<IWebSocketConnection>();

            socketProcess = new Dictionary<Guid, WebSocketProcess>();
            server = new WebSocketServer(serverAddress);
            stateNotifyTimer = null;
            isProcessingStateNotify = false;
            CommonValue.lastUpdatedStateJson = null;
            lastAppStateJson = null;
            lastConnectStateJson = null;
            cameraListNotifyTimer = null;
            isProcessingCameraListNotify = false;
            lastCameraListJson = null;
            lastCameraList = null;
            cameraCategoryNotifyTimer = null;
            isProcessingCameraCategoryNotify = false;
            snapshotControlTimer = null;
            isProcessingSnapshotControl = false;
            // The manifest name must match the embedded image, otherwise GetManifestResourceStream
            // returns null and no Bitmap is made.
            CommonValue.ThumbnailOFF = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TrackingControl.OFF.JPG"));

        }

        public void Start()
        {
            try
            {
                // A listener start failure is logged and passed on to the caller, and no timer
                // starts.
                server.Start(socket =>
                {
                    // Fleck calls this once for each new connection. Each lambda captures that
                    // connection's socket, so the handlers know which client they serve.
                    socket.OnOpen = () => onOpen(socket);
                    socket.OnClose = () => onClose(socket);
                    socket.OnError = error => onError(socket, error);
                    socket.OnMessage = message => onMessage(socket, message);
                });
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("socket is Failed:" + ex.Message, (ushort)LogLevel.ERROR);
                throw;
            }

            stateNotifyTimer = new System.Timers.Timer();
            // Created here rather than in the constructor, so it exists before the first state
            // tick reads it. It maps a camera id to the last state JSON sent for it.
            CommonValue.lastUpdatedStateJson = new Dictionary<ushort, string>();
           
            stateNotifyTimer.Elapsed += new ElapsedEventHandler(OnElapsed_StateNotifyTimer);
            // A value in milliseconds from settings, shared by the camera list, category and
            // snapshot timers.
            stateNotifyTimer.Interval = TrackingControl.Properties.Settings.Default.StateInterval;
            stateNotifyTimer.Start();

            // Without MasterControl, only the state timer runs.
            if (TrackingControl.Properties.Settings.Default.MasterControl)
            {
                cameraListNotifyTimer = new System.Timers.Timer();
                cameraListNotifyTimer.Elapsed += new ElapsedEventHandler(OnElapsed_CameraListNotifyTimer);
                cameraListNotifyTimer.Interval = TrackingControl.Properties.Settings.Default.StateInterval;
                cameraListNotifyTimer.Start();
            }

            if (TrackingControl.Properties.Settings.Default.MasterControl)
            {
                cameraCategoryNotifyTimer = new System.Timers.Timer();
                cameraCategoryNotifyTimer.Elapsed += new ElapsedEventHandler(OnElapsed_CameraCategoryNotifyTimer);
                cameraCategoryNotifyTimer.Interval = TrackingControl.Properties.Settings.Default.StateInterval;
                cameraCategoryNotifyTimer.Start();
            }

            if (TrackingControl.Properties.Settings.Default.MasterControl)
            {
                snapshotControlTimer = new System.Timers.Timer();
                snapshotControlTimer.Elapsed += new ElapsedEventHandler(OnElapsed_SnapshotControlTimer);
                snapshotControlTimer.Interval = TrackingControl.Properties.Settings.Default.StateInterval;
                snapshotControlTimer.Start();
            }

            if (TrackingControl.Properties.Settings.Default.MasterControl)
            {
                ptzccActivationStatusTimer = new System.Timers.Timer();
                ptzccActivationStatusTimer.Elapsed += PtzccActivationStatusTimer_Elapsed;
                ptzccActivationStatusTimer.Interval = 5000;
                ptzccActivationStatusTimer.Start();
            }

        }

        private void onOpen(IWebSocketConnection socket)
        {
            try
            {
                // SocketList is shared with other code and locked on change; socketProcess is
                // locked on change and where the timers read it.
                lock (CommonValue.SocketList)
                {
                    CommonValue.SocketList.Add(socket);
                }
                Guid connId = socket.ConnectionInfo.Id;
                // A new processor starts out logged out, so sendData skips this client until its
                // LoginFlag becomes true.
                lock (socketProcess) socketProcess.Add(connId, new WebSocketProcess(socket));
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("onOpen is Failed:" + ex.Message, (ushort)LogLevel.ERROR);
            }
            // Set even when the adds above failed.
            CommonValue.InitialConnectionFlag = true;

            CommonHelper.RecLog("Open Connection : " + socket.ConnectionInfo.Id +
             ", Socket Count : " + CommonValue.SocketList.Count().ToString() +
             ", Process Count : " + socketProcess.Count().ToString(), (ushort)LogLevel.INFORMATION);
        }
        private void onClose(IWebSocketConnection socket)
        {
            // Removal happens before logging, so the counts shown are the counts after the socket
            // is gone.
            this.deleteSocket(socket);
            CommonHelper.RecLog("Close Connection : " + socket.ConnectionInfo.Id +
             ", Socket Count : " + CommonValue.SocketList.Count().ToString() +
             ", Process Count : " + socketProcess.Count().ToString(), (ushort)LogLevel.INFORMATION);
        }
        private void onError(IWebSocketConnection socket, Exception error)
        {
            this.deleteSocket(socket);
            CommonHelper.RecLog("Error Connection : " + socket.ConnectionInfo.Id + ":" +
             error.Message +
             ", Socket Count : " + CommonValue.SocketList.Count().ToString() +
             ", Process Count : " + socketProcess.Count().ToString(), (ushort)LogLevel.WARNING);
        }


        /// <summary>
        /// Used by both onClose and onError. When the id is not in the map, for example on a second
        /// call for the same connection, the indexer throws KeyNotFoundException. That exception is
        /// caught and logged, and neither collection changes.
        /// </summary>
        private void deleteSocket(IWebSocketConnection socket)
        {
            try
            {
                Guid connId = socket.ConnectionInfo.Id;
                // Stops the processor's timer before its entry is dropped from the map.
                socketProcess[connId].StopTimer();
                lock (socketProcess) socketProcess.Remove(connId);
                lock (CommonValue.SocketList)
                {
                    CommonValue.SocketList.Remove(socket);
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("deleteSocket is failed:" + ex.Message, (ushort)LogLevel.ERROR);
            }
        }

        /// <summary>
        /// An unknown connection id or an exception inside DoProcess is logged at level 6, and the
        /// connection stays open.
        /// </summary>
        private void onMessage(IWebSocketConnection socket, string message)
        {
            CommonHelper.RecLog("Data Received : " + message, (ushort)LogLevel.COMMUNICATION);
            try
            {
                socketProcess[socket.ConnectionInfo.Id].DoProcess(message);
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Websocket Main Process is failed : " + message + "(" + ex.Message + ")", 6);
            }

        }

        /// <summary>
        /// Each tick sends changed application and connection state, drops cameras that lost their
        /// link, and rebuilds the lost, tracking and stopped id lists. It then sends changed camera
        /// states and settings, face-recognition commands, and HDVC address state.
        /// </summary>
        private void OnElapsed_StateNotifyTimer(object sender, ElapsedEventArgs e)
        {
            if (isProcessingStateNotify)
            {
                return;
            }

            try
            {
                this.isProcessingStateNotify = true;

                sendNotifyApplicationState();

                sendNotifyConnectionState();

                // Lost ids are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating its Keys throws InvalidOperationException.
                ArrayList lostList = new ArrayList();

                foreach (ushort id in CommonData.CameraArray.Keys)
                {
                    // Only a camera that was initialized and is now disconnected counts as lost. A
                    // camera that is not yet initialized is left alone.
                    if (CommonData.CameraArray[id].IsInitialized == 1 && !CommonData.CameraArray[id].GetConnected())
                    {
                        CommonHelper.RecLog("Detected Camera Communication Error : id = " + id.ToString(), (ushort)LogLevel.WARNING);
                        CommonData.CameraArray[id].DeleteCamera();
                        CommonData.CameraArray[id].UpdateCameraStatus();
                        // The final state goes out before the entry is removed, so clients see
                        // this camera's last status.
                        sendData(CommandControl.NotifyCameraState(id, CommonData.CameraArray[id].Status), ELogLevel.DEBUG);
                        lostList.Add(id);
                    }
                }

                foreach (ushort id in lostList)
                {
                    CommonData.CameraArray.Remove(id);
                    // Dropping the cached JSON means the first state is sent again if this id
                    // reappears.
                    if (CommonValue.lastUpdatedStateJson.ContainsKey(id)) CommonValue.lastUpdatedStateJson.Remove(id);
                }
                // The three lists are cleared and refilled under lockObj, so code that locks the
                // same object never sees them half-built.
                lock (CommonValue.lockObj)
                {
                    CommonValue.LostCameraIdList.Clear();
                    CommonValue.TrackingCameraIdList.Clear();
                    CommonValue.StopCameraIdList.Clear();

                    // Camera State
                    foreach (ushort id in CommonData.CameraArray.Keys)
                    {
                        // Analyze the device status
                        int isChangedState = CommonData.CameraArray[id].UpdateCameraStatus();

                        // Make a list of devices preprocessed in each camera, tracking, stop
                        if (CommonData.CameraArray[id] is Camera)
                        {
                            // Only Camera instances are sorted into lists, and a state outside
                            // these three cases puts the id in none of them.
                            switch (((Camera)CommonData.CameraArray[id]).GetState())
                            {
                                case (int)TrackingControl.Device.Device.deviceStatus.DEVICE_STATUS_ERROR:
                                    CommonValue.LostCameraIdList.Add(id);
                                    break;
                                case (int)TrackingControl.Device.Device.deviceStatus.DEVICE_STATUS_TRACKING_ON:
                                    CommonValue.TrackingCameraIdList.Add(id);
                                    break;
                                case (int)TrackingControl.Device.Device.deviceStatus.DEVICE_STATUS_TRACKING_OFF:
                                    CommonValue.StopCameraIdList.Add(id);
                                    break;
                            }
                        }

                        // Status confirmation
                        int notifySettingFlag;
                        // UpdateCameraStatus packs two facts into one int. A value at or above
                        // DESCRIBED_BASE means the setting changed as well. For example,
                        // DESCRIBED_BASE + TRUE becomes TRUE after the subtraction, with
                        // notifySettingFlag set to 1, so both a state notice and a setting notice
                        // follow.
                        if (isChangedState >= ((int)Camera.IS_CHANGED.DESCRIBED_BASE))
                        {
                            isChangedState -= ((int)Camera.IS_CHANGED.DESCRIBED_BASE);
                            notifySettingFlag = 1;
                        }
                        else
                        {
                            notifySettingFlag = 0;
                        }

                        string notifyCameraState = CommandControl.NotifyCameraState(id, CommonData.CameraArray[id].Status);

                        if (!CommonValue.lastUpdatedStateJson.ContainsKey(id))
                        {
                            // A null entry for a new id never equals the JSON below, so its first
                            // state is always sent.
                            CommonValue.lastUpdatedStateJson.Add(id, null);
                        }

                        // Status change notification
                        if (isChangedState == (int)Camera.IS_CHANGED.TRUE || CommonValue.lastUpdatedStateJson[id] != notifyCameraState)
                        {
                            // Sent when the device reports a change or the JSON differs from the
                            // cached copy. The cache is updated only after sending.
                            this.sendData(notifyCameraState, ELogLevel.DEBUG);
                            CommonValue.lastUpdatedStateJson[id] = notifyCameraState;
                        }

                        // Detailed setting information notification
                        if (notifySettingFlag == 1)
                        {
                            // The setting is stored through CameraDal before the notice goes out.
                            CameraDal.SetCameraSetting(id, CommonData.CameraArray[id].Setting);
                            this.sendData(CommandControl.NotifyCameraSetting(id, CommonData.CameraArray[id].Setting), (ushort)LogLevel.COMMUNICATION);
                        }
                    }

                }
                // This loop and the HDVC loop run outside lockObj. There is no last-sent check
                // here, so the command is sent on every tick for each matching connected camera.
                foreach (ushort id in CommonData.CameraArray.Keys)
                {
                    //[Operating Mode]Notification of face recognition setting operation on mobile terminal
                    if (!(CommonData.CameraArray[id] is Camera)) continue;
                    if (!CommonData.CameraArray[id].GetConnected()) continue;
                    if (!((Camera)CommonData.CameraArray[id]).EnabledFaceRecognition && WebSocketProcess.softwareType)
                    {
                        this.sendData(((Camera)CommonData.CameraArray[id]).CreateFaceRecognitionCommandData(), (ushort)LogLevel.COMMUNICATION);
                    }
                }

                //Address Status Notification HDVC Camera
                foreach (ushort id in CommonData.CameraArray.Keys)
                {
                    // Only Hdvc devices carry address state.
                    if (!(CommonData.CameraArray[id] is TrackingControl.Hdvc.Hdvc)) continue;

                    HdvcConfInfo hdvc_conf_info = new HdvcConfInfo();
                    hdvc_conf_info.address_state = ((TrackingControl.Hdvc.Hdvc)CommonData.CameraArray[id]).GetHdvcConfInfo()?.ToArray();
                    // GetHdvcConfInfo gives null before any invite, and then nothing is sent.
                    if (hdvc_conf_info.address_state != null)
                    {
                        this.sendData(CommandControl.NotifyHdvcConfInfo(id, hdvc_conf_info), (ushort)LogLevel.COMMUNICATION);
                    }
                }
            }
            catch
            {
                // Any exception ends this tick, and cameras not yet handled wait for the next one.
                // The exception text is not logged.
                CommonHelper.RecLog("State Notify Failed...", (ushort)LogLevel.ERROR);
            }
            finally
            {
                // Cleared in finally, so a thrown exception cannot leave the flag set and block
                // every later tick.
                this.isProcessingStateNotify = false;
            }
        }

        private void OnElapsed_CameraListNotifyTimer(object sender, ElapsedEventArgs e)
        {
            if (isProcessingCameraListNotify)
            {
                return;
            }

            try
            {
                this.isProcessingCameraListNotify = true;

                // Reads every camera id from the database on each tick.
                var newNotifyCameraList = new NotifyCameraList(CameraDal.GetAllCameraID());
                string notifyCameraListJson = CommandControl.SerializeCommand(newNotifyCameraList);

                // json形式の場合の判定
                if (lastCameraListJson != notifyCameraListJson && newNotifyCameraList.id_list != null)
                {
                    // Sends only when the serialized list changed and the id list is not null. A
                    // null list leaves both caches as they were.
                    sendData(notifyCameraListJson, (ushort)LogLevel.COMMUNICATION);
                    lastCameraListJson = notifyCameraListJson;

                    if (lastCameraList != null)
                    {
                        // difference extraction
                        var newCameraIdList = newNotifyCameraList.id_list.ToArray();
                        // Except keeps distinct ids that are new since the last list. For example,
                        // last [1,2] and new [1,2,5] give [5], so only camera 5's setting is sent,
                        // and removed ids send nothing.
                        ushort[] diff = newCameraIdList.Except(lastCameraList).ToArray();
                        for (int i = 0; i < diff.Length; i++)
                        {
                            // Notification of tracking camera settings
                            this.sendData(CommandControl.NotifyCameraSetting(diff[i], CameraDal.GetCameraSetting(diff[i])), (ushort)LogLevel.COMMUNICATION);
                        }
                    }
                    // Saved after the diff, so the next change is compared with this list.
                    lastCameraList = newNotifyCameraList.id_list.ToArray();
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Camera List Notify Failed..." + ex.ToString(), (ushort)LogLevel.ERROR);
            }
            finally
            {
                this.isProcessingCameraListNotify = false;
            }
        }

        /// <summary>
        /// Sends the full category list only when DatabaseControl.NotifyFlagCameraCategory is set.
        /// The flag is cleared only after sendData returns, so an exception leaves it set and the
        /// next tick tries again.
        /// </summary>
        private void OnElapsed_CameraCategoryNotifyTimer(object sender, ElapsedEventArgs e)
        {
            if (isProcessingCameraCategoryNotify)
            {
                return;
            }

            try
            {
                this.isProcessingCameraCategoryNotify = true;

                if (DatabaseControl.NotifyFlagCameraCategory)
                {
                    var newNotifyCategoryList = new NotifyCameraCategory(CategoryDal.GetAllCategory());

                    sendData(CommandControl.SerializeCommand(newNotifyCategoryList), (ushort)LogLevel.COMMUNICATION);

                    DatabaseControl.NotifyFlagCameraCategory = false;
                }

            }
            catch
            {
                CommonHelper.RecLog("Camera Category Notify Failed...", (ushort)LogLevel.ERROR);
            }
            finally
            {
                this.isProcessingCameraCategoryNotify = false;
            }
        }

        /// <summary>
        /// Merges the thumbnail ids that all connections ask for and hands their addresses to the
        /// snapshot manager each tick.
        /// </summary>
        private void OnElapsed_SnapshotControlTimer(object sender, ElapsedEventArgs e)
        {
            if (isProcessingSnapshotControl)
            {
                return;
            }

            try
            {
                this.isProcessingSnapshotControl = true;

                // Check the state of the thumbnails required by all applications
                var allThumbnailIds = new HashSet<ushort>();
                // Locked because onOpen and deleteSocket change the map from other threads.
                lock (socketProcess)
                {
                    foreach (KeyValuePair<Guid, WebSocketProcess> connection in socketProcess)
                    {
                        // UnionWith drops duplicates. For example, one client with {1,2} and
                        // another with {2,3} give {1,2,3}.
                        if (connection.Value.ThumbnailNotifyID != null) allThumbnailIds.UnionWith(connection.Value.ThumbnailNotifyID);
                    }
                }
                ushort[] thumbnailIds = new ushort[allThumbnailIds.Count];
                allThumbnailIds.CopyTo(thumbnailIds);

                // Camera ID required for thumbnails
                var cameraSettings = new Dictionary<ushort, ArrayList>();
                // With no ids, the database is not queried and SetIpList receives an empty
                // dictionary.
                if (allThumbnailIds.Count > 0)
                {
                    cameraSettings = CameraDal.GetCameraAddressLoginPassword(thumbnailIds);
                }

                CommonData.SnapshotManager.SetIpList(cameraSettings);
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Snapshot Controller Error" + ":" + ex.Message, (ushort)LogLevel.ERROR);
            }
            finally
            {
                this.isProcessingSnapshotControl = false;
            }
        }

        /// <summary>
        /// Sends only when the JSON differs from the last one sent. The cache starts null, so the
        /// first call always sends.
        /// </summary>
        private void sendNotifyApplicationState()
        {
            string notifyAppStateJson = CommandControl.NotifyApplicationState();

            if (this.lastAppStateJson != notifyAppStateJson)
            {
                this.sendData(notifyAppStateJson, (ushort)LogLevel.COMMUNICATION);
                this.lastAppStateJson = notifyAppStateJson;
            }
        }

        /// <summary>
        /// Same pattern as the application state, with its own cache.
        /// </summary>
        private void sendNotifyConnectionState()
        {
            string notifyConnectStateJson = CommandControl.NotifyConnectionState();

            if (this.lastConnectStateJson != notifyConnectStateJson)
            {
                this.sendData(notifyConnectStateJson, (ushort)LogLevel.COMMUNICATION);
                this.lastConnectStateJson = notifyConnectStateJson;
            }
        }

        /// <summary>
        /// PTZCC Send PTZCC Key and characteristic information acquisition flag
        /// </summary>
        /// <param name="status">PTZCC data acquisition flag</param>
        private void sendNotifyPtzccActivationStatus(int status)
        {
            // Sends on every call without comparing; the PTZCC timer decides when to call.
            this.sendData(CommandControl.NotifyPtzccActivationStatus(status), (ushort)LogLevel.COMMUNICATION);
        }

        /// <summary>
        /// Iterates a copy, because another thread may change SocketList while sending. Only
        /// logged-in clients receive data; open but not-logged-in sockets, and sockets whose
        /// processor is not registered yet, are skipped silently.
        /// </summary>
        private void sendData(string json, ushort logLevel)
        {
            foreach (IWebSocketConnection socket in CommonValue.SocketList.ToList())
            {
                Guid connId = socket.ConnectionInfo.Id;
                WebSocketProcess process;
                lock (socketProcess) socketProcess.TryGetValue(connId, out process);
                if (socket.IsAvailable && process != null && process.LoginFlag)
                {
                    // A processor that is present and logged in, on an available socket, receives
                    // the data. An available socket with no processor or no login is skipped
                    // without logging.
                    socket.Send(json);
                    CommonHelper.RecLog("Data Send : " + json, logLevel);
                }
                else if (!socket.IsAvailable)
                {
                    CommonHelper.RecLog("Cannot Send String Data(socket unavailable)", (ushort)LogLevel.WARNING);
                }
            }
        }

        private void sendData(byte[] data, ushort logLevel)
        {
            // A null array returns before any socket is touched. Otherwise recipients are filtered
            // the same way as in the string overload.
            if (data == null) return;
            foreach (IWebSocketConnection socket in CommonValue.SocketList.ToList())
            {
                Guid connId = socket.ConnectionInfo.Id;
                WebSocketProcess process;
                lock (socketProcess) socketProcess.TryGetValue(connId, out process);
                if (socket.IsAvailable && process != null && process.LoginFlag)
                {
                    socket.Send(data);
                    CommonHelper.RecLog("Data Send : " + "[Binary]", logLevel);
                }
                else if (!socket.IsAvailable)
                {
                    CommonHelper.RecLog("Cannot Send String Data(socket unavailable)", (ushort)LogLevel.WARNING);
                }
            }
        }

        #region Initial startup acquisition information

        /// <summary>
        /// PTZCC Information received at startup
        /// </summary>
        /// <param name="sender">sender object(unused)</param>
        /// <param name="e">Event object(unused)</param>
        private void PtzccActivationStatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Initial startup check
            if (licenseLoadedAt == DateTime.MinValue)
            {
                // Get PTZCC Key and characteristic information acquisition flag
                int status = CommonData.GetPtzccActivationStatus();

                // Notify activation status
                this.sendNotifyPtzccActivationStatus(status);
                // Save the last processing time
                licenseLoadedAt = DateTime.Now;
                // Returning here keeps the first tick from also running the daily check.
                return;
            }

            // Current time acquisition
            DateTime now = DateTime.Now;

            // default value
            int hour = 0;
            int minute = 0;

            // Split by ':'
            string[] splitStrings = "00:00".Split(':');
            // The split of the fixed text always yields two parts that parse to 0, so the daily
            // base time is midnight. For example, with a load at 15:00 on day 1, the first tick at
            // or after 00:00 on day 2 has licenseLoadedAt before the base and the base no later
            // than now. That tick sends and updates licenseLoadedAt, so later ticks that day fail
            // the first test.
            if (splitStrings.Length == 2)
            {
                // Numerical conversion. Discard failures because they are not important.
                int.TryParse(splitStrings[0], out hour);
                int.TryParse(splitStrings[1], out minute);
            }

            // Hour information setting
            DateTime baseHourOfTheDay = new DateTime(now.Year, now.Month, now.Day, hour, minute, 0, DateTimeKind.Local);

            // firing process
            if (licenseLoadedAt < baseHourOfTheDay && baseHourOfTheDay <= now)
            {
                // Get PTZCC Key and characteristic information acquisition flag
                int status = CommonData.GetPtzccActivationStatus();

                // Notify activation status
                this.sendNotifyPtzccActivationStatus(status);
                // Save the last processing time
                licenseLoadedAt = DateTime.Now;
            }
        }

        #endregion
    }
}

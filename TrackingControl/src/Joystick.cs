/*
 * Polls DirectInput joysticks and turns their readings into pan, tilt and zoom speed commands for
 * cameras, plus state notifications for one WebSocket client. A single instance is built on first
 * use. Its constructor starts a 20-second rescan timer that rebuilds the device list and, once
 * socketID is set, pushes that list to the client when it changes. Start runs a 200 ms poll timer
 * whose handler reads every device kept in joyDict, reduces stick, button, axis and POV readings
 * to flag and index values, and acts only when something moved. joyDict, joystickDevices and the
 * static lastJsonList are shared by both timers, so a scan (firstSearchJoystickDevices or the
 * rescan timer) must fill them before polling finds anything. A failure while polling calls
 * ReStart, which drops the device being read and starts a fresh poll timer after five seconds.
 */
using Fleck;
using SharpDX.DirectInput;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Management;

using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Joystick;
using TrackingControl.Common.Model.Request.DBControl;
using TrackingControl.Database.Common;
using TrackingControl.Database.Common.UserControl;
using TrackingControl.Database.Dal.Common;

namespace TrackingControl
{
    /// <summary>
    /// Singleton that owns the DirectInput handles and both timers. The per-device slots in the
    /// arrays below are indexed by a device's position in joystickDevices, not by its GUID.
    /// </summary>
    public class Joystick
    {
        /// <summary>
        /// Created eagerly when the type is first used, so the constructor, and with it the rescan
        /// timer, starts before any caller asks for the instance.
        /// </summary>
        private static Joystick joystick = new Joystick();

        /// <summary>
        /// Poll timer; it is null while stopped. Start replaces it and Stop disposes it.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Rescan timer started in the constructor; this class only stops and restarts it and never
        /// disposes it.
        /// </summary>
        private System.Timers.Timer searchDevices;
        /// <summary>
        /// True between Start and Stop; both methods check it before touching the poll timer.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Set under lock(this) at the start of a poll tick and cleared in its finally block, so a
        /// tick that fires while the previous one is still running returns at once.
        /// </summary>
        private bool isProcessingJoyStickNotify;
        /// <summary>
        /// Button and direction flags last acted on, per device; the edge test in the poll handler
        /// compares the current reading against them.
        /// </summary>
        private JoystickButtons[] previousButtons;
        /// <summary>
        /// Last band index per device. int.MaxValue matches no index that getPTSpeedIndex,
        /// getZoomSpeedIndex or getPovPositionIndex returns, so the first tick always counts as a
        /// change.
        /// </summary>
        private int[] previousPanTiltSpeedIndex;
        private int[] previousPovPositionIndex;
        private int[] previousZoomSpeedIndex;
        /// <summary>
        /// Raw value of whichever axis the shortcut setting selects, kept per device so it carries
        /// over on a tick where the setting matches no case.
        /// </summary>
        private int[] selectAxis;
        /// <summary>
        /// Current button flag OR'd with exactly one direction or Mid flag, per device, rebuilt
        /// every tick.
        /// </summary>
        private JoystickButtons[] buttons;
        /// <summary>
        /// JSON of the last device list sent; the rescan sends only when the new list differs from
        /// it.
        /// </summary>
        private string lastJoyStickInfo;
        /// <summary>
        /// Devices found by the latest scan, including ones whose handle was already in joyDict;
        /// the poll loop walks this list.
        /// </summary>
        private List<JoystickDeviceModel> joystickDevices;
        /// <summary>
        /// Acquired DirectInput handles keyed by instance GUID string. Every access is inside
        /// lock(joyDict) because the rescan and poll timers run on pool threads.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, SharpDX.DirectInput.Joystick> joyDict;
        /// <summary>
        /// Static map from instance GUID string to the last state JSON sent for that device, used
        /// to suppress repeats; an entry is added when a device is first kept.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> lastJsonList;
        /// <summary>
        /// GUID of the device the poll loop is currently reading, so ReStart knows which handle to
        /// drop after an exception.
        /// </summary>
        private string currentJoystickId = string.Empty;

        public int id { get; private set; }

        /// <summary>
        /// Connection id of the client that receives notifications. Guid.Empty makes the rescan
        /// return at once; the poll loop looks the socket up by this id on every tick.
        /// </summary>
        public Guid socketID { get; set; }

        /// <summary>
        /// Private, so getJoystickInstance is the only way in. It seeds every per-device slot with
        /// a value no reading produces and starts the rescan timer, whose first tick comes one
        /// interval after construction.
        /// </summary>
        private Joystick()
        {
            socketID = Guid.Empty;
            isRunning = false;
            this.timer = null;
            isProcessingJoyStickNotify = false;
            previousPanTiltSpeedIndex = new int[]
            {
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue
            };
            previousZoomSpeedIndex = new int[]
            {
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue
            };
            previousPovPositionIndex = new int[]
            {
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue
            };
            selectAxis = new int[]
            {
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue,
                int.MaxValue
            };
            buttons = new JoystickButtons[]
            {
                JoystickButtons.Mid,
                JoystickButtons.Mid,
                JoystickButtons.Mid,
                JoystickButtons.Mid,
            };
            // Slots start as Mid, the centred reading, so a stick first seen centred with no
            // button held gives Mid - (Mid & Mid) = 0 and raises no press on the first tick.
            previousButtons = new JoystickButtons[]
            {
                JoystickButtons.Mid,
                JoystickButtons.Mid,
                JoystickButtons.Mid,
                JoystickButtons.Mid,
            };
            lastJoyStickInfo = null;
            Joystick.lastJsonList = new System.Collections.Generic.Dictionary<string, string>();
            id = 0;
            joystickDevices = new List<JoystickDeviceModel>();
            joyDict = new System.Collections.Generic.Dictionary<string, SharpDX.DirectInput.Joystick>();

            this.searchDevices = new System.Timers.Timer();
            this.searchDevices.Elapsed += new System.Timers.ElapsedEventHandler(this.SearchDevices_Elapsed);
            // 20000 ms between rescans; a failed rescan adds a five-second pause on top of this.
            this.searchDevices.Interval = 20000;
            this.searchDevices.Start();
        }

        /// <summary>
        /// getInstance
        /// </summary>
        /// <returns>Instance</returns>
        public static Joystick getJoystickInstance()
        {
            // The static initializer has already set the field, so normally this branch is skipped
            // and the existing instance is returned unchanged.
            if (Joystick.joystick == null)
            {
                Joystick.joystick = new Joystick();
            }

            return Joystick.joystick;
        }

        /// <summary>
        /// firstSearchJoystickDevices
        /// </summary>		
        public void firstSearchJoystickDevices()
        {
            // Replaces the device list with a fresh scan, which also acquires and registers any
            // new devices in joyDict; call it before Start so the first poll ticks have devices to
            // read.
            this.joystickDevices = searchJoyStickDevice();
            TrackingControl.Common.Helper.CommonHelper.RecLog("Find JoystickDevices number " + this.joystickDevices.Count, (ushort)LogLevel.INFORMATION);
        }

        /// <summary>
        /// Start
        /// </summary>
        /// <returns>bool</returns>
        public bool Start()
        {
            // A running poll timer is stopped before a new one is built; the old timer is left
            // stopped here, not disposed.
            if (isRunning)
            {
                this.timer.Stop();
                isRunning = false;
            }

            try
            {

                this.timer = new System.Timers.Timer();
                this.timer.Elapsed += new System.Timers.ElapsedEventHandler(OnElapsed_JoyStickControlTimer);
                // A 200 ms tick. A tick that arrives while the previous one is busy is dropped by
                // the isProcessingJoyStickNotify guard, not queued.
                this.timer.Interval = 200;
                isRunning = true;
                this.timer.Start();

            }
            catch (Exception ex)
            {
                TrackingControl.Common.Helper.CommonHelper.RecLog("Start Failed..." + ex.Message, (ushort)LogLevel.ERROR);
                return false;
            }
            return true;
        }
        /// <summary>
        /// ReStart
        /// </summary>
        /// <returns>bool</returns>
        public bool ReStart()
        {
            try
            {
                this.Stop();
                // Dropping the failing device makes the poll loop skip it until a rescan
                // re-adds it.
                lock (this.joyDict) this.joyDict.Remove(this.currentJoystickId);
                // Blocks the calling thread for five seconds. When called from a failed tick, Stop
                // has already disposed the poll timer, so no further ticks fire until Start builds
                // a new one.
                System.Threading.Thread.Sleep(5000);
                this.Start();
            }
            catch (Exception ex)
            {
                TrackingControl.Common.Helper.CommonHelper.RecLog("ReStart Failed..." + ex.Message, (ushort)LogLevel.ERROR);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stop
        /// </summary>		
        public void Stop()
        {
            try
            {
                // Calling Stop before Start is harmless: a null timer means there is nothing to
                // release.
                if (this.timer == null)
                {
                    return;
                }
                if (isRunning)
                {
                    this.timer.Stop();
                    isRunning = false;
                }

                // Disposed even if it was not running, and the field is cleared so a later Start
                // or Stop finds no timer.
                this.timer.Dispose();
                this.timer = null;

            }
            catch (Exception ex)
            {
                TrackingControl.Common.Helper.CommonHelper.RecLog("Stop Failed..." + ex.Message, (ushort)LogLevel.ERROR);
                // After a failed stop or dispose, the reference is still dropped, so a later call
                // does not touch that timer again.
                this.timer = null;
            }
        }

        /// <summary>
        /// Enumerates attached devices and acquires each joystick, gamepad or first-person device.
        /// It registers the first handle per instance GUID in joyDict and lastJsonList, and returns
        /// a model for every matching device, new or already known. A new DirectInput object is
        /// created on each call.
        /// </summary>
        public List<JoystickDeviceModel> searchJoyStickDevice()
        {
            List<JoystickDeviceModel> devices = new List<JoystickDeviceModel>();
            // Initialize DirectInput
            var directInput = new DirectInput();
            bool isKept = false;

            // Find a Joystick Guid
            foreach (var deviceInstance in directInput.GetDevices())
            {
                // Other device classes, such as keyboards and mice, are skipped.
                if (deviceInstance.Type == DeviceType.Joystick || deviceInstance.Type == DeviceType.Gamepad
                    || deviceInstance.Type == DeviceType.FirstPerson)
                {

                    // Instantiate the joystick
                    var joystick = new SharpDX.DirectInput.Joystick(directInput, deviceInstance.InstanceGuid);

                    // Acquire the joystick
                    joystick.Acquire();
                    // Each device is acquired on every scan, but only the first instance per GUID
                    // is kept; later instances are released.
                    lock (this.joyDict)
                    {
                        if (!this.joyDict.ContainsKey(deviceInstance.InstanceGuid.ToString()))
                        {
                            this.joyDict.Add(deviceInstance.InstanceGuid.ToString(), joystick);
                            isKept = true;
                            Joystick.lastJsonList.Add(deviceInstance.InstanceGuid.ToString(), "");
                        }
                        else
                        {
                            joystick.Dispose();
                        }
                    }

                    // The model is built for every matching device, including one whose new handle
                    // was just disposed, so the returned list reflects what is attached rather
                    // than what was added.
                    JoystickDeviceModel device = new JoystickDeviceModel(
                        deviceInstance.InstanceGuid.ToString(),
                        deviceInstance.ProductGuid.ToString(),
                        deviceInstance.InstanceName.ToString(),
                        deviceInstance.ProductName.ToString(),
                        deviceInstance.Type.ToString());
                    devices.Add(device);
                }
            }
            // Kept joysticks still use their DirectInput; a scan that kept none releases it.
            if (!isKept)
            {
                directInput.Dispose();
            }
            return devices;


        }

        private void SearchDevices_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs every 20 s on a pool thread. Until a client is bound through socketID, it skips
            // the scan entirely, so this timer does not acquire newly attached devices before
            // then.
            try
            {

                if(this.socketID == Guid.Empty)
                {
                    return;
                }

                this.joystickDevices = this.searchJoyStickDevice();

                ArrayList deviceList = new ArrayList();
                deviceList.AddRange(joystickDevices);
                // The socket may be missing from SocketList; sendData then logs a warning instead
                // of sending.
                var socket = CommonValue.SocketList.Find(s => s.ConnectionInfo.Id == this.socketID);
                string json = CommandControl.NotifyJoyStickDeviceList(deviceList);
                // Comparing the whole JSON string suppresses resending an unchanged list; the
                // first result always differs from the initial null.
                if (this.lastJoyStickInfo != json)
                {
                    this.sendData(socket, json, (ushort)LogLevel.COMMUNICATION);
                    this.lastJoyStickInfo = json;
                }

            }
            catch (Exception ex)
            {
                // On any failure the rescan timer is paused, this pool thread sleeps five seconds,
                // and the timer resumes, so rescanning continues.
                this.searchDevices.Stop();
                System.Threading.Thread.Sleep(5000);
                this.searchDevices.Start();
                TrackingControl.Common.Helper.CommonHelper.RecLog("Search devices Failed...:" + ex.Message, (ushort)LogLevel.ERROR);
            }
        }

        private void OnElapsed_JoyStickControlTimer(object sender, ElapsedEventArgs e)
        {
            // The lock covers only the check-and-set of the busy flag. Polling itself runs outside
            // it, so an overlapping tick never waits; it just returns.
            lock (this)
            {
                if (isProcessingJoyStickNotify)
                {
                    return;
                }
                isProcessingJoyStickNotify = true;
            }

            try
            {
                // Looked up once per tick; a null result is passed on and handled by sendData.
                var socket = CommonValue.SocketList.Find(s => s.ConnectionInfo.Id == this.socketID);

                for (int i = 0; i < this.joystickDevices.Count; i++)
                {
                    // Recorded before any call that can throw, so the catch block's ReStart drops
                    // exactly this device.
                    this.currentJoystickId = joystickDevices[i].instance_guid;
                    SharpDX.DirectInput.Joystick dev = null;
                    lock (this.joyDict)
                    {
                        if (!this.joyDict.ContainsKey(this.joystickDevices[i].instance_guid))
                        {
                            // Skips a device missing from joyDict, which happens after ReStart
                            // removes the failing device; later devices are still polled.
                            continue;
                        }
                        dev = this.joyDict[this.joystickDevices[i].instance_guid];
                    }

                    // An exception from here to the end of the loop body jumps to the catch block,
                    // which also ends the tick for the devices after this one.
                    dev.Poll();
                    var state = dev.GetCurrentState();
                    // GetButtons keeps at most one button flag, and GetXYButtons ORs one direction
                    // or Mid flag onto it.
                    buttons[i] = GetButtons(state.Buttons);
                    GetXYButtons(state.X, state.Y, ref buttons[i]);

                    // Shortcut settings are fetched once per device per tick. Their joystick field
                    // picks the axis for selectAxis and, when no camera is bound, the zoom
                    // mapping.
                    MShortcut joystickShortcut = getShortcut();

                    // Item1 is the camera bound to this device's GUID. Item2 goes into the
                    // notification and, for a bound camera, into doZoomSpeed as the zoom mapping
                    // selector.
                    Tuple<int, int> cameraIdAndType = JoystickDal.GetCameraIdByJoystickId(this.joystickDevices[i].instance_guid);

                    // Chooses the axis that feeds zoom. The two controller modes both read Z and
                    // differ only in how doZoomSpeed maps it. A setting that matches no case
                    // leaves selectAxis[i] as it was.
                    switch (joystickShortcut.joystick)
                    {
                        case (int)JoystickDal.JOYSTICK_AXIS.PAN_SPEED:
                            selectAxis[i] = state.RotationZ;
                            break;
                        case (int)JoystickDal.JOYSTICK_AXIS.TILT_SPEED:
                            selectAxis[i] = state.RotationY;
                            break;
                        case (int)JoystickDal.JOYSTICK_AXIS.ZOOM_SPEED:
                            selectAxis[i] = state.RotationX;
                            break;
                        case (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER:
                            selectAxis[i] = state.Z;
                            break;
                        case (int)JoystickDal.JOYSTICK_AXIS.ZOOM_CONTROLLER_REVERSE:
                            selectAxis[i] = state.Z;
                            break;
                    }

                    // Unlike the other two checks, this one also returns true on every tick the
                    // zoom axis sits outside its centre band.
                    bool isChangeZoomSpeed = this.isZoomSpeedChange(this.selectAxis[i], ref this.previousZoomSpeedIndex[i]);

                    // The Z axis sets the pan-tilt speed; in the two controller zoom modes the
                    // same axis also drives zoom.
                    bool isChangePanTiltSpeed = this.isPTSpeedChange(state.Z, ref this.previousPanTiltSpeedIndex[i]);

                    // Only the first hat switch is read.
                    bool isPovPositionChange = this.isPovPositionChange(state.PointOfViewControllers[0], ref this.previousPovPositionIndex[i]);



                    // Drops bits from previousButtons that are no longer held, so a release
                    // followed by a new press is seen as new. Example: previous Mid (65536), now
                    // Right (8): 65536 - (65536 & 8) is nonzero, so previous becomes 0.
                    if (previousButtons[i] != buttons[i] && previousButtons[i] != JoystickButtons.None
                        && (previousButtons[i] - (previousButtons[i] & buttons[i]) != 0))
                    {
                        previousButtons[i] = previousButtons[i] & buttons[i];
                    }

                    // Bits held now but not before. Continuing the example: 8 - (0 & 8) = 8, so
                    // Right is a new press. On the next tick, with Right still held, 8 - (8 & 8) =
                    // 0 and this branch is skipped.
                    JoystickButtons changedButtons = (JoystickButtons)(buttons[i] - (previousButtons[i] & buttons[i]));
                    // New-press branch. The command carries only the new bits, so a button pressed
                    // together with a direction gives a value that matches no case in
                    // checkButtonForDoPTS and moves nothing.
                    if (changedButtons != previousButtons[i] && changedButtons != JoystickButtons.None)
                    {
                        string json = CommandControl.NotifyJoyStickState(cameraIdAndType.Item1, cameraIdAndType.Item2, (int)changedButtons,
                            state.Z, this.selectAxis[i], state.PointOfViewControllers[0]);

                        // This branch sends only for a GUID already in lastJsonList, where
                        // searchJoyStickDevice adds it when it keeps a device; the speed branch
                        // below also sends when there is no entry.
                        if(lastJsonList.ContainsKey(this.joystickDevices[i].instance_guid) && lastJsonList[this.joystickDevices[i].instance_guid] != json)
                        {
                            lastJsonList[this.joystickDevices[i].instance_guid] = json;
                            this.sendData(socket, json, (ushort)LogLevel.COMMUNICATION);

                            int speedValue = this.getSpeedValue(state.Z);
                            // A camera id that casts to 0 or equals int.MaxValue routes the
                            // command to the currently selected camera, and the shortcut setting
                            // is used as the zoom mapping.
                            if ((ushort)cameraIdAndType.Item1 == 0 || cameraIdAndType.Item1 == int.MaxValue)
                            {
                                if(CommonValue.CurrentSelectCameraId == null)
                                {
                                    // With no camera selected, continue skips the previousButtons
                                    // update below, although the JSON above was already sent and
                                    // recorded.
                                    continue;
                                }
                                this.checkButtonForDoPTS((ushort)CommonValue.CurrentSelectCameraId.Value, (int)changedButtons, speedValue);

                                this.doZoomSpeed((ushort)CommonValue.CurrentSelectCameraId.Value, joystickShortcut.joystick, this.selectAxis[i]);
                            }
                            else
                            {
                                this.checkButtonForDoPTS((ushort)cameraIdAndType.Item1, (int)changedButtons, speedValue);

                                this.doZoomSpeed((ushort)cameraIdAndType.Item1, cameraIdAndType.Item2, this.selectAxis[i]);
                            }
                        }

                        // Recorded after acting, so the next tick treats these bits as held rather
                        // than new. The continue keeps a press tick from also running the speed
                        // branch.
                        previousButtons[i] = buttons[i];
                        continue;
                    }
                    else if (isChangePanTiltSpeed || isChangeZoomSpeed || isPovPositionChange)
                    {
                        // A speed or POV change with no new press: only the direction bits are
                        // kept, so the held direction is sent again at the new speed.
                        JoystickButtons UpDownLeftRightbuttons = buttons[i] & JoystickButtons.UpDownLeftRight;
                        string json = CommandControl.NotifyJoyStickState(cameraIdAndType.Item1, cameraIdAndType.Item2, (int)UpDownLeftRightbuttons,
                           state.Z, this.selectAxis[i], state.PointOfViewControllers[0]);
                        // Camera commands go out only when the JSON differs from the last one for
                        // this device, so repeated zoom reports with unchanged raw axis values
                        // send nothing.
                        if (!lastJsonList.ContainsKey(this.joystickDevices[i].instance_guid) || lastJsonList[this.joystickDevices[i].instance_guid] != json)
                        {
                            lastJsonList[this.joystickDevices[i].instance_guid] = json;
                            this.sendData(socket, json, (ushort)LogLevel.COMMUNICATION);

                            int speedValue2 = this.getSpeedValue(state.Z);

                            if ((ushort)cameraIdAndType.Item1 == 0 || cameraIdAndType.Item1 == int.MaxValue)
                            {

                                if (CommonValue.CurrentSelectCameraId != null)
                                {
                                    // The held direction is sent again so a new speed takes effect;
                                    // a centred stick gives None, which matches no case in
                                    // checkButtonForDoPTS.
                                    this.checkButtonForDoPTS((ushort)CommonValue.CurrentSelectCameraId.Value, (int)UpDownLeftRightbuttons, speedValue2);

                                    this.doZoomSpeed((ushort)CommonValue.CurrentSelectCameraId.Value, joystickShortcut.joystick, this.selectAxis[i]);

                                }


                            }
                            else
                            {
                                this.checkButtonForDoPTS((ushort)cameraIdAndType.Item1, (int)UpDownLeftRightbuttons, speedValue2);

                                this.doZoomSpeed((ushort)cameraIdAndType.Item1, cameraIdAndType.Item2, this.selectAxis[i]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from polling, lookup or sending restarts polling and drops the
                // device in currentJoystickId; the log line is written after ReStart's five-second
                // wait.
                ReStart();
                TrackingControl.Common.Helper.CommonHelper.RecLog("Jostick device not found...:" + ex.Message, (ushort)LogLevel.ERROR);
            }
            finally
            {
                // Cleared even after a failure, so later ticks are not blocked for good.
                this.isProcessingJoyStickNotify = false;
            }

            return;
        }

        private MShortcut getShortcut()
        {
            // A fresh request supplies default keyboard and joystick fields, with method set to
            // "get"; only Item2 of the result is used.
            RequestEditShortcut shortcut = new RequestEditShortcut();

            shortcut.method = "get";
            return ShortCutDal.EditShortcut(shortcut.keyboard, shortcut.joystick, shortcut.method).Item2;
        }

        private bool isPTSpeedChange(int currentPanTiltSpeed, ref int PreviousPanTiltSpeedIndex)
        {
            // Compares band indexes rather than raw values, so Z jitter inside one 0.1-wide band
            // does not count as a change; the ref slot is updated only on a change.
            int currentSpeedIndex = this.getPTSpeedIndex(currentPanTiltSpeed);

            if (PreviousPanTiltSpeedIndex != currentSpeedIndex)
            {
                PreviousPanTiltSpeedIndex = currentSpeedIndex;
                return true;
            }
            return false;
        }

        private bool isZoomSpeedChange(int currentZoomSpeed, ref int PreviousZoomSpeedIndex)
        {
            // Band 2 is the centre dead band, 0.4 to 0.6 inclusive.
            int currentZoomSpeedIndex = this.getZoomSpeedIndex(currentZoomSpeed);
            if (PreviousZoomSpeedIndex != currentZoomSpeedIndex)
            {
                PreviousZoomSpeedIndex = currentZoomSpeedIndex;
                return true;
            }
            else
            {
                // Outside the centre band the result is true even with no change, so a held zoom
                // axis keeps the poll loop building commands.
                if (currentZoomSpeedIndex != 2)
                {
                    return true;
                }
                return false;
            }

        }

        private bool isPovPositionChange(int currentPovPosition, ref int previousPovPositionIndex)
        {
            // Every value other than the four cardinal angles shares index 5, so moving between
            // two such values is not reported as a change.
            int currentPovPositionIndex = this.getPovPositionIndex(currentPovPosition);
            if (previousPovPositionIndex != currentPovPositionIndex)
            {
                previousPovPositionIndex = currentPovPositionIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a 0..65535 axis reading to bands 1..9, with higher readings giving lower indexes.
        /// Example: 50000 / 65535 ≈ 0.763, which is below 0.86 but at least 0.76, so the index is
        /// 2.
        /// </summary>
        private int getPTSpeedIndex(int panTiltSpeed)
        {
            double per = (double)panTiltSpeed / 65535.0;
            if (per >= 0.86)
            {
                return 1;
            }
            else if (per >= 0.76)
            {
                return 2;
            }
            else if (per >= 0.66)
            {
                return 3;
            }
            else if (per >= 0.56)
            {
                return 4;
            }
            else if (per >= 0.46)
            {
                return 5;
            }
            else if (per >= 0.36)
            {
                return 6;
            }
            else if (per >= 0.26)
            {
                return 7;
            }
            else if (per >= 0.16)
            {
                return 8;
            }
            return 9;
        }

        /// <summary>
        /// DirectInput reports the hat in hundredths of a degree, so 0, 9000, 18000 and 27000 are
        /// the four cardinal directions; any other value, diagonals included, gives 5.
        /// </summary>
        private int getPovPositionIndex(int povPosition)
        {
            if (povPosition == 0)
            {
                return 1;
            }
            else if (povPosition == 9000)
            {
                return 2;
            }
            else if (povPosition == 18000)
            {
                return 3;
            }
            else if (povPosition == 27000)
            {
                return 4;
            }
            return 5;
        }

        private int getZoomSpeedIndex(int zoomSpeed)
        {
            // Three bands: above 0.6 gives 1, 0.4 through 0.6 gives 2, below 0.4 gives 3. The
            // inclusive edges match doZoomSpeed's dead band.
            double per = (double)zoomSpeed / 65535.0;
            if (per > 0.6)
            {
                return 1;
            }
            else if (per >= 0.4)
            {
                return 2;
            }
            return 3;
        }

        private void sendData(IWebSocketConnection socket, string json, ushort logLevel)
        {
            // When the socket is missing or no longer available, nothing is sent and only a
            // warning is logged.
            if (socket != null && socket.IsAvailable)
            {
                socket.Send(json);
                CommonHelper.RecLog("Data Send(AutoSearchInfo Notify).", logLevel);
            }
            else
            {
                CommonHelper.RecLog("Cannot Send AutoSearchInfo Notify(socket unavailable)", (ushort)LogLevel.WARNING);
            }
        }

        private JoystickButtons GetButtons(bool[] dwButtons)
        {
            // Checks buttons 1 to 12 in order and overwrites the result each time, so when several
            // are held the highest-numbered one wins; the array needs at least 12 entries.
            JoystickButtons dwButton = JoystickButtons.None;
            if (dwButtons[0])
                dwButton = JoystickButtons.B1;
            if (dwButtons[1])
                dwButton = JoystickButtons.B2;
            if (dwButtons[2])
                dwButton = JoystickButtons.B3;
            if (dwButtons[3])
                dwButton = JoystickButtons.B4;
            if (dwButtons[4])
                dwButton = JoystickButtons.B5;
            if (dwButtons[5])
                dwButton = JoystickButtons.B6;
            if (dwButtons[6])
                dwButton = JoystickButtons.B7;
            if (dwButtons[7])
                dwButton = JoystickButtons.B8;
            if (dwButtons[8])
                dwButton = JoystickButtons.B9;
            if (dwButtons[9])
                dwButton = JoystickButtons.B10;
            if (dwButtons[10])
                dwButton = JoystickButtons.B11;
            if (dwButtons[11])
                dwButton = JoystickButtons.B12;
            return dwButton;
        }

        private void GetXYButtons(int posX, int posY, ref JoystickButtons buttons)
        {
            // The axis centre is 32768. The dead zone is 20% of that (about ±6554), and Max
            // variants need the stick beyond 75% of the half-range, above 57344 or below 8192. A
            // smaller Y means up.
            int maxMid = 65536 / 2;
            double notifyMargin = 0.2;
            double maxMargin = 0.75;
            double minMargin = 0.25;

            // Right side. Example: X 60000, Y 30000. X is 27232 past the centre, but Y is within
            // 6554 of it, so neither diagonal matches, and 60000 > 57344 gives RightMax.
            if (posX - maxMid > maxMid * notifyMargin)
            {
                if (maxMid - posY > maxMid * notifyMargin)
                {
                    //right upperR
                    if (posX > maxMid + maxMid * maxMargin && posY < maxMid * minMargin)
                    {
                        // A diagonal counts as Max only when both axes are past their 75%
                        // thresholds; otherwise the plain diagonal is used.
                        buttons |= JoystickButtons.UPRightMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.UPRight;
                    }

                }
                else if (posY - maxMid > maxMid * notifyMargin)
                {
                    //R Down
                    if (posX > maxMid + maxMid * maxMargin && posY > maxMid + maxMid * maxMargin)
                    {
                        buttons |= JoystickButtons.DownRightMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.DownRight;
                    }
                }
                else
                {
                    //R
                    if (posX > maxMid + maxMid * maxMargin)
                    {
                        buttons |= JoystickButtons.RightMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.Right;
                    }

                }

            }
            else if (maxMid - posX > maxMid * notifyMargin)
            {
                if (maxMid - posY > maxMid * notifyMargin)
                {
                    //left upperL
                    if (posX < maxMid * minMargin && posY < maxMid * minMargin)
                    {
                        buttons |= JoystickButtons.UPLeftMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.UPLeft;
                    }

                }
                else if (posY - maxMid > maxMid * notifyMargin)
                {
                    //L Down
                    if (posX < maxMid * minMargin && posY > maxMid + maxMid * maxMargin)
                    {
                        buttons |= JoystickButtons.DownLeftMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.DownLeft;
                    }
                }
                else
                {
                    //L
                    if (posX < maxMid * minMargin)
                    {
                        buttons |= JoystickButtons.LeftMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.Left;
                    }

                }

            }
            else
            {
                if (posY - maxMid > maxMid * notifyMargin)
                {
                    //Down
                    if (posY > maxMid + maxMid * maxMargin)
                    {
                        buttons |= JoystickButtons.DownMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.Down;
                    }

                }
                else if (maxMid - posY > maxMid * notifyMargin)
                {
                    //Up
                    if (posY < maxMid * minMargin)
                    {
                        buttons |= JoystickButtons.UPMax;
                    }
                    else
                    {
                        buttons |= JoystickButtons.UP;
                    }

                }
                else
                {
                    // Inside the dead zone on both axes the stick counts as centred; when that
                    // arrives as a new press, checkButtonForDoPTS turns it into a stop.
                    buttons |= JoystickButtons.Mid;
                }

            }


        }

        private int getSpeedValue(double speed)
        {
            // Same bands as getPTSpeedIndex, but the result is a speed step from 3 to 30, with a
            // higher Z reading giving a smaller step. Example: 50000 gives 6.
            speed = speed / 65535.0;
            if (speed >= 0.86)
            {
                return 3;
            }
            else if (speed >= 0.76)
            {
                return 6;
            }
            else if (speed >= 0.66)
            {
                return 9;
            }
            else if (speed >= 0.56)
            {
                return 12;
            }
            else if (speed >= 0.46)
            {
                return 15;
            }
            else if (speed >= 0.36)
            {
                return 18;
            }
            else if (speed >= 0.26)
            {
                return 22;
            }
            else if (speed >= 0.16)
            {
                return 26;
            }

            return 30;
        }

        private int getMaxSpeedValue(int speed)
        {
            // Turns a step from getSpeedValue into the larger step used by Max directions, 20 to
            // 49; any other input gives 0. Example: 6 becomes 23, so UPMax tilts at 50 + 23 = 73.
            if (speed == 3)
            {
                return 20;
            }
            else if (speed == 6)
            {
                return 23;
            }
            else if (speed == 9)
            {
                return 26;
            }
            else if (speed == 12)
            {
                return 29;
            }
            else if (speed == 15)
            {
                return 32;
            }
            else if (speed == 18)
            {
                return 35;
            }
            else if (speed == 22)
            {
                return 40;
            }
            else if (speed == 26)
            {
                return 44;
            }
            else if (speed == 30)
            {
                return 49;
            }
            else
            {
                return 0;
            }
        }

        private bool checkButtonForDoPTS(ushort id, int UpDownLeftRightButtons, int speedValue)
        {
            // int.MaxValue is only a placeholder: every case overwrites pan and tilt before
            // calling doPTS, and a value that matches no case returns false without calling it.
            int pan = int.MaxValue;
            int tilt = int.MaxValue;
            bool result = false;
            // Matches exact values, so only a lone direction flag or Mid hits a case. Down and
            // left subtract the step from 50, the stop value; up and right add it.
            switch (UpDownLeftRightButtons)
            {
                case (int)JoystickButtons.Mid:
                    pan = (int)JoystickButtons.PAN_SPEED_STOP;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP;
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UPMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    pan = (int)JoystickButtons.PAN_SPEED_STOP;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;
                    // Steps are at most 49, so 50 ± step stays inside 1..99, and these clamps
                    // leave values from getSpeedValue and getMaxSpeedValue unchanged.
                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UP:
                    pan = (int)JoystickButtons.PAN_SPEED_STOP;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;
                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.DownMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    pan = (int)JoystickButtons.PAN_SPEED_STOP;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.Down:
                    pan = (int)JoystickButtons.PAN_SPEED_STOP;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.LeftMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    // With the largest Max step, 49, leftward pan reaches 1, the left maximum,
                    // without needing a clamp.
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP;
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.Left:
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP;
                    result = this.doPTS(id, pan, tilt);
                    break;

                case (int)JoystickButtons.RightMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP;
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.Right:
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP;
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UPLeftMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;
                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    if (pan < (int)JoystickButtons.PAN_LEFT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_LEFT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UPLeft:
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;

                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    if (pan < (int)JoystickButtons.PAN_LEFT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_LEFT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.DownLeftMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    if (pan < (int)JoystickButtons.PAN_LEFT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_LEFT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.DownLeft:
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP - speedValue;
                    if (pan < (int)JoystickButtons.PAN_LEFT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_LEFT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UPRightMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;
                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    if (pan > (int)JoystickButtons.PAN_RIGHT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_RIGHT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.UPRight:
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP + speedValue;
                    if (tilt > (int)JoystickButtons.TILT_UP_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_UP_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    if (pan > (int)JoystickButtons.PAN_RIGHT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_RIGHT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.DownRightMax:
                    speedValue = getMaxSpeedValue(speedValue);
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    if (pan > (int)JoystickButtons.PAN_RIGHT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_RIGHT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
                case (int)JoystickButtons.DownRight:
                    tilt = (int)JoystickButtons.TILT_SPEED_STOP - speedValue;
                    if (tilt < (int)JoystickButtons.TILT_DOWN_SPEED_MAX)
                    {
                        tilt = (int)JoystickButtons.TILT_DOWN_SPEED_MAX;
                    }
                    pan = (int)JoystickButtons.PAN_SPEED_STOP + speedValue;
                    if (pan > (int)JoystickButtons.PAN_RIGHT_SPEED_MAX)
                    {
                        pan = (int)JoystickButtons.PAN_RIGHT_SPEED_MAX;
                    }
                    result = this.doPTS(id, pan, tilt);
                    break;
            }
            return result;
        }


        private bool doPTS(ushort id, int pan, int tilt)
        {
            int result;
            // Values on the 1..99 scale become 0.01..0.99, since 0.5 + (v - 50) * 0.01 equals v /
            // 100; 50 gives 0.5, the stop value. Example: tilt 73 gives 0.73.
            double panPos = (0.5 + (pan - 50) * 0.01);
            double tiltPos = (0.5 + (tilt - 50) * 0.01);
            try
            {
                // Dispatches on the runtime type of the camera slot; any other object, or an empty
                // slot, gives ERR_ERROR and a false result.
                if (CommonData.CameraArray[id] is TrackingControl.Camera)
                {
                    result = ((TrackingControl.Camera)CommonData.CameraArray[id]).SetPanTiltSpeed(panPos, tiltPos);
                }
                else if (CommonData.CameraArray[id] is TrackingControl.Hdvc.Hdvc)
                {
                    result = ((TrackingControl.Hdvc.Hdvc)CommonData.CameraArray[id]).SetPanTiltSpeed(panPos, tiltPos);
                }
                else
                {
                    result = (int)ERR_CODE.ERR_ERROR;
                }

                if (result == (int)ERR_CODE.ERR_OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from the lookup or the camera call is logged and returned as false,
                // so a failed move does not reach the poll loop's ReStart.
                TrackingControl.Common.Helper.CommonHelper.RecLog("doPTS...:" + ex.Message, (ushort)LogLevel.ERROR);
                return false;
            }
        }

        /// <summary>
        /// True after a zoom command outside the dead band. The next centred reading sends one stop
        /// (50) and clears it, so the stop is not repeated every tick.
        /// </summary>
        private bool zoomMoveFlg;
        private void doZoomSpeed(ushort cameraId, int zoomControl, double zoomSpeed)
        {
            // Works on the raw axis value scaled to 0..1; 0.4 through 0.6 inclusive is the dead
            // band.
            double zoomPer = zoomSpeed / 65535.0;
            if (zoomPer <= 0.6 && zoomPer >= 0.4)
            {
                if (zoomMoveFlg)
                {                   
                    this.zoomCtrl(50, cameraId);
                    zoomMoveFlg = false;
                }
                return;
            }
            else if (zoomPer > 0.99)
            {
                // Outside the dead band, the ratio is clamped to 0.01..0.99 before the mappings
                // below.
                zoomPer = 0.99;
            }
            else if (zoomPer < 0.01)
            {
                zoomPer = 0.01;
            }

            if ((int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER == zoomControl)
            {
                if(zoomPer > 0.6)
                {
                    // The upper band 0.6..0.99 maps to about 49 down to 2. 0.99 gives 51 - (48 +
                    // 1) = 2; 0.61 gives about 48.8.
                    zoomPer = 51 - ((zoomPer - 0.6) * 48 / 0.39 + 1);
                }
                else if(zoomPer < 0.4)
                {
                    // Maps the lower band [0.01, 0.4) onto roughly 99..67: 0.01 gives (99-51)+51 =
                    // 99, 0.39 gives about 68.1, so pulling the axis low zooms the other way from
                    // pushing it high.
                    zoomPer = (99 - ((zoomPer - 0.01) * 48 / 0.59 + 51)) + 51;
                }
                else
                {
                    zoomPer = 50;
                }
                
                // Clamp to the 1..99 speed scale before rounding.
                if (zoomPer < 1)
                {
                    zoomPer = 1;
                }

                if(zoomPer > 99)
                {
                    zoomPer = 99;
                }

                // Convert.ToInt32 rounds to the nearest integer, halves to even, so 48.77 becomes
                // 49.
                this.zoomCtrl(Convert.ToInt32(zoomPer), cameraId);
            } 
            else if ((int)JoystickDal.JOYSTICK_AXIS.ZOOM_CONTROLLER_REVERSE == zoomControl)
            {
                if (zoomPer > 0.6)
                {
                    // Reverse mode, upper band: 0.99 gives (99 - (0.98 * 48 / 0.59 + 51)) + 33 ≈
                    // 1.3, and 0.61 gives about 32.2. After the final 100 minus the rounded value,
                    // these send 99 and 68.
                    zoomPer = (99 - ((zoomPer - 0.01) * 48 / 0.59 + 51)) + 33;
                }
                else if (zoomPer < 0.4)
                {
                    // Reverse mode, lower band: 0.39 gives 51 - (-0.21 * 48 / 0.39 + 1) ≈ 75.8,
                    // and 0.01 gives about 122.6, which is clamped to 99. After 100 minus the
                    // rounded value, these send 24 and 1.
                    zoomPer = 51 - ((zoomPer - 0.6) * 48 / 0.39 + 1);
                }
                else
                {
                    zoomPer = 50;
                }

                if (zoomPer < 1)
                {
                    zoomPer = 1;
                }

                if (zoomPer > 99)
                {
                    zoomPer = 99;
                }

                // Subtracting from 100 flips the scale, so reverse mode sends the opposite end
                // from ZOOMCONTROLLER: high axis values give 68 to 99 instead of 2 to 49.
                this.zoomCtrl(100 - Convert.ToInt32(zoomPer), cameraId);

            }
            else
            { 
                // Any other setting maps the clamped ratio straight across, inverted: 0.99 sends 1
                // and 0.01 sends 99.
                this.zoomCtrl(100 - Convert.ToInt32(zoomPer * 100), cameraId);
            }
            
            // Marks a move in progress so the next centred reading sends a stop.
            zoomMoveFlg = true;
            
        }

        private bool zoomCtrl(int zoom, ushort id)
        {
            try
            {
                // A zoom equal to PARAM_ALL_RANGE sends nothing and returns false.
                if (zoom != (int)TrackingControl.Common.Model.Camera.CAMERA_CONSTANT.PARAM_ALL_RANGE)
                {
                    // Same 1..99 to 0.01..0.99 scaling as doPTS; 50 gives 0.5.
                    double ratio = (0.5 + (zoom - 50) * 0.01);
                    int result;
                    if (CommonData.CameraArray[id] is TrackingControl.Camera)
                    {
                        result = ((TrackingControl.Camera)CommonData.CameraArray[id]).SetZoomSpeed(ratio);
                    }
                    else if (CommonData.CameraArray[id] is TrackingControl.Hdvc.Hdvc)
                    {
                        result = ((TrackingControl.Hdvc.Hdvc)CommonData.CameraArray[id]).SetZoomSpeed(ratio);
                    }
                    else
                    {
                        result = (int)ERR_CODE.ERR_ERROR;
                    }

                    if (result == (int)ERR_CODE.ERR_OK)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Errors are logged and returned as false; doZoomSpeed, the only caller here,
                // ignores the result.
                TrackingControl.Common.Helper.CommonHelper.RecLog("doZoomCtrl...:" + ex.Message, (ushort)LogLevel.ERROR);
                return false;
            }
        }
        #region JoystickFiled

        /// <summary>
        /// JostickEvent
        /// </summary>
        [Flags]
        private enum JoystickButtons
        {
            /// <summary>
            /// Direction flags take the low 16 bits, one per direction and strength.
            /// UpDownLeftRight (65535) masks all of them, Mid marks a centred stick, and B1 to B12
            /// each mark a single button.
            /// </summary>
            None = 0,
            UP = 1,
            Down = 2,
            Left = 4,
            Right = 8,
            UPLeft = 16,
            DownLeft = 32,
            UPRight = 64,
            DownRight = 128,
            UPMax = 256,
            DownMax = 512,
            LeftMax = 1024,
            RightMax = 2048,
            UPLeftMax = 4096,
            DownLeftMax = 8192,
            UPRightMax = 16384,
            DownRightMax = 32768,
            UpDownLeftRight = 65535,
            Mid = 65536,//middle
            B1 = 131072,
            B2 = 262144,
            B3 = 524288,
            B4 = 1048576,
            B5 = 2097152,
            B6 = 4194304,
            B7 = 8388608,
            B8 = 16777216,
            B9 = 33554432,
            B10 = 67108864,
            B11 = 134217728,
            B12 = 536870912,

            //CONSTANT

            PAN_LEFT_SPEED_MAX = 1, //!< 左パンスピード　最大
            PAN_LEFT_SPEED_MIN = 49,//!< 左パンスピード　最小
            /// <summary>
            /// The pan and tilt entries are plain numbers on the 1..99 speed scale, not flags. They
            /// reuse direction flag values (PAN_LEFT_SPEED_MAX equals UP), so they are only ever
            /// cast to int.
            /// </summary>
            PAN_SPEED_STOP = 50,    //!< パン停止
            PAN_RIGHT_SPEED_MIN = 51,//!< 右パンスピード　最小
            PAN_RIGHT_SPEED_MAX = 99,//!< 右パンスピード　最大

            TILT_DOWN_SPEED_MAX = 1, //!< 下チルトスピード　最大
            TILT_DOWN_SPEED_MIN = 49,//!< 下チルトスピード　最小
            TILT_SPEED_STOP = 50,    //!< チルト停止
            TILT_UP_SPEED_MIN = 51,  //!< 上チルトスピード　最小
            TILT_UP_SPEED_MAX = 99,   //!< 上チルトスピード　最大
            


        }
        #endregion JoystickFiled


    }
}

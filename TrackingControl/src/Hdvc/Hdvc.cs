/*
 * Drives one camera device that combines a conference unit, reached through HdvcLib, with a
 * tracking camera, reached through TrackingLib and a PTZCamera object. InitCamera must run first.
 * It starts HdvcLib, then TrackingLib, then the PTZ connection, and it leaves HdvcIsInitialized
 * and IsInitialized at 1 for each part that came up. Almost every other method checks one of these
 * flags and refuses with an error value when it is not 1. TrackingLib calls are serialized on
 * trackingLibLock and most HdvcLib calls on HdvcLibLock. UpdateCameraStatus polls the library into
 * a fresh CameraStatus snapshot. The click and calibration methods write the static TempPan and
 * TempTilt, which updateLastPanLastTilt copies into LastPan and LastTilt for every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CACSDK;
using log4net;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Hdvc;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Device;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Graphics = System.Drawing.Graphics;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using SystemColors = System.Drawing.SystemColors;
using SQUAREDATA = TrackingControl.Common.Model.Struct.SQUAREDATA;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Service;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;

namespace TrackingControl.Hdvc
{
    public partial class Hdvc : Device.Device
    {
        /// <summary>
        /// Guards every TrackingLib call together with its IsInitialized check. finalizeTrackingLib
        /// takes the same lock, so a library cannot be cleared in the middle of a call. Methods
        /// such as GetSdcardState re-enter it from inside UpdateCameraStatus; this works because C#
        /// lock is reentrant on the same thread.
        /// </summary>
        private object trackingLibLock = new object();
        /// <summary>
        /// Guards the HdvcLib calls made by GetAddress, SetInviteMember, SetDropMember and
        /// SetRemoteControllerEmulation, and the HdvcLib teardown in finalizeTrackingLib.
        /// </summary>
        private object HdvcLibLock = new object();
        /// <summary>
        /// InitCamera replaces both wrappers with fresh instances after a failed conference init,
        /// and finalizeTrackingLib sets them to null. Callers must not cache these references.
        /// </summary>
        public CAutoTrackingLib_Wrapper TrackingLib;
        public HdvcLib_Wrapper HdvcLib;
        /// <summary>
        /// Set to true after UpdateFaceRecognitionData reads a face target. Set to false after any
        /// successful call that sets a face recognition target.
        /// </summary>
        public bool EnabledFaceRecognition;
        /// <summary>
        /// Holds the capability flags, the value lists and the last read values for the image
        /// controls. GetImageAdjustCmdFeasibility fills it, UpdateCameraStatus refreshes the
        /// values, and SetGain, SetWbValue, SetShutter and SetNDFilter step through its lists
        /// starting from the stored current value.
        /// </summary>
        public CameraImageAdjust retImageAdjust;
        /// <summary>
        /// These are static, so every instance shares them. They are passed as the current position
        /// into each click calculation. In this file only updateLastPanLastTilt assigns them.
        /// </summary>
        static public uint LastPan, LastTilt;
        /// <summary>
        /// Hold the pan and tilt that the last successful click or calibration step computed. They
        /// stay there until updateLastPanLastTilt copies them into LastPan and LastTilt.
        /// </summary>
        static public uint TempPan, TempTilt;
        /// <summary>
        /// Set by initPTZCamera. PtzClick, SubClick and PtzTwoClick return -1 immediately while it
        /// is false.
        /// </summary>
        private bool IsConnectionWithPTZCamera;
        /// <summary>
        /// CalibrationSubUpdate sets it to true; a CalibrationOK whose calculation returns a result
        /// sets it back to false.
        /// </summary>
        public bool IsCalibration;
        /// <summary>
        /// Pause between retry attempts in the getters. With MAX_WAIT_TIMES at 3, a failing getter
        /// sleeps for about 6 ms in total while it holds trackingLibLock.
        /// </summary>
        private readonly TimeSpan MAX_WAIT_TIME = TimeSpan.FromMilliseconds(2);
        /// <summary>
        /// Static zoom value shared by all instances and passed into the single-point and two-point
        /// PTZ click calculations.
        /// </summary>
        public static uint zoomValue;

        /// <summary>
        /// 0x7d000 is 512000 bytes. CreateImageCommandData appends the first imageBufferLength
        /// bytes of this buffer after the command fields.
        /// </summary>
        private const uint MAX_IMAGE_BUF_SIZE = 0x7d000;
        /// <summary>
        /// Number of attempts each retrying getter makes before it logs a failure and returns its
        /// error value.
        /// </summary>
        private const uint MAX_WAIT_TIMES = 3;
        private const int CAM_CTRL_PARA_GAIN_MAX = 129;
        private const int CAM_CTRL_PARA_WB_MAX = 7;
        private const int CAM_CTRL_PARA_SHUTTER_MAX = 34;
        private const int CAM_CTRL_PARA_NDFILTER_MAX = 6;
        private const int CAM_CTRL_PARA_BUF_SIZE = 128;
        /// <summary>
        /// 102400 bytes. UpdateFaceRecognitionData passes this capacity to the library, and the
        /// library writes back the number of bytes it actually filled.
        /// </summary>
        private const int MAX_FACE_RECOGNITION_BUF_SIZE = 102400;
        /// <summary>
        /// Size of the face target name buffer. The same value is passed as the name length to both
        /// SetFaceRecognitionTarget overloads. CreateFaceRecognitionCommandData copies all 512
        /// bytes into its message.
        /// </summary>
        private const uint MAX_TARGET_NAME_SIZE = 512;
        /// <summary>
        /// Layout of the address book read by GetAddress: 100 entries, with 50-byte name slots
        /// (5000 bytes) and 20-byte IP slots (2000 bytes). SetInviteMember uses the same 20-byte
        /// slot size.
        /// </summary>
        private const int HDVC_IP_NAME_MAX_SIZE = 50;
        private const int HDVC_IP_ADDRESS_MAX_SIZE = 20;
        private const int HDVC_IP_ADDRESS_MAX_COUNT = 100;

        /// <summary>
        /// Image bytes appended by CreateImageCommandData. Only the first imageBufferLength bytes
        /// are valid.
        /// </summary>
        private byte[] imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
        private uint imageBufferLength = 0;

        /// <summary>
        /// Start at 0xffff (65535). SetTrackingTargetPos and SetControlCenterPos reject coordinates
        /// at or above these values, so with the defaults only 65535 is refused.
        /// </summary>
        private ushort imageWidth = 0xffff;
        private ushort imageHeight = 0xffff;

        private double zoom = 0;

        /// <summary>
        /// The four areas below are written out by GetPattern, GetTrackingArea, GetFaceArea and
        /// GetUpperBodyArea as 32-byte text fields in the image message.
        /// </summary>
        private SQUAREDATA patternArea;

        private SQUAREDATA trackingArea;
        private SQUAREDATA faceDetectionArea;
        private SQUAREDATA upperBodyDetectionArea;

        private double focus = 0;
        /// <summary>
        /// Starts at int.MinValue so that the first valid mode read differs from it and
        /// UpdateCameraStatus reports that first read as a change. lastIrisMode works the same way.
        /// </summary>
        private int lastFocusMode = int.MinValue;
        private double iris = 0;
        private int lastIrisMode = int.MinValue;

        /// <summary>
        /// faceRecBufferLength marks how many bytes of faceRecImageBuffer came from the last
        /// successful read. faceRecTargetName is sent in full as a fixed 512-byte field.
        /// </summary>
        private byte[] faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
        private int faceRecBufferLength = 0;
        private byte[] faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];

        private System.Management.ManagementObject pingChecker = null;
        /// <summary>
        /// The update flag is set by UpdatePresetImage and cleared by the next UpdateCameraStatus
        /// poll.
        /// </summary>
        private CameraPresetImage recordList;
        /// <summary>
        /// Last click point that SubClick accepted, stored only when the angle calculation
        /// succeeds.
        /// </summary>
        private double subClickX;
        private double subClickY;
        /// <summary>
        /// Result of HdvcLib.Init, or ERR_ERROR if the call threw. InitCamera compares it with
        /// E_NOERROR to decide whether the conference side is usable.
        /// </summary>
        private int initError;
        /// <summary>
        /// Last SD card state from GetSdcardState, also mirrored into retImageAdjust.sdRecordValue.
        /// </summary>
        private int retsdState;
        /// <summary>
        /// Copied into the Connection field of every status snapshot. InitCamera sets it.
        /// </summary>
        private bool isConnection;
        /// <summary>
        /// Same meaning as IsInitialized, but for HdvcLib: 0 not usable, 2 initializing or
        /// finalizing, 1 ready. Every conference call checks it before touching the library.
        /// </summary>
        private ushort HdvcIsInitialized;
        /// <summary>
        /// Used only by SettingRecord and DelPreset. The rest of the class logs through
        /// CommonHelper.RecLog.
        /// </summary>
        private ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Builds an unconfigured device: ID is 0xffff and the settings object is new. Nothing is
        /// connected until InitCamera is called. The assignments repeat the field initializers, so
        /// every constructor starts from the same state.
        /// </summary>
        public Hdvc()
        {
            ID = 0xffff;
            Setting = new CameraSetting();
            TrackingLib = new CAutoTrackingLib_Wrapper();
            HdvcLib = new HdvcLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = 0xffff;
            imageHeight = 0xffff;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = 0;
            lastFocusMode = int.MinValue;
            iris = 0;
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];
            initError = 0;
            IsInitialized = 0;
            HdvcIsInitialized = 0;
        }

        /// <summary>
        /// Loads the stored settings for this ID from CameraDal but does not connect. The caller
        /// must call InitCamera afterwards.
        /// </summary>
        public Hdvc(ushort id)
        {
            ID = id;
            Setting = CameraDal.GetCameraSetting(id);
            TrackingLib = new CAutoTrackingLib_Wrapper();
            HdvcLib = new HdvcLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = 0xffff;
            imageHeight = 0xffff;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = 0;
            lastFocusMode = int.MinValue;
            iris = 0;
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];
            initError = 0;
            IsInitialized = 0;
            HdvcIsInitialized = 0;
        }
        /// <summary>
        /// Builds a device from the temporary settings that GetTempCameraSetting derives from a
        /// calibration request.
        /// </summary>
        public Hdvc(RequestCalibrationBtnClick cmd)
        {
            ID = cmd.id;
            Setting = GetTempCameraSetting(cmd);
            TrackingLib = new CAutoTrackingLib_Wrapper();
            HdvcLib = new HdvcLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = 0xffff;
            imageHeight = 0xffff;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = 0;
            lastFocusMode = int.MinValue;
            iris = 0;
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];
            initError = 0;
            IsInitialized = 0;
            HdvcIsInitialized = 0;
            // Connects only when CheckCamera returns true. Otherwise both flags stay at 0 and
            // every gated call refuses.
            if (CheckCamera())
            {
                InitCamera();
            }
        }

        /// <summary>
        /// Brings up the conference side, then the tracking side, then the PTZ connection. Each
        /// stage runs only if the one before it succeeded. A conference failure tears down
        /// everything; a tracking failure leaves the conference calls usable. Nothing is returned,
        /// so callers read IsInitialized and HdvcIsInitialized to see the outcome.
        /// </summary>
        public unsafe override void InitCamera()
        {
            // Both flags are set to 2 first, so gated calls on other threads refuse while
            // initialization is running.
            IsInitialized = 2;
            HdvcIsInitialized = 2;
            if (this.HdvcLib != null)
            {
                CommonHelper.RecLog("Hdvc ID:" + this.ID + " Initializing...", (ushort)LogLevel.INFORMATION);
                try
                {
                    // The native Init takes ANSI char pointers. Each managed string is copied to
                    // unmanaged memory, and the copies are freed right after the call.
                    IntPtr ip = Marshal.StringToHGlobalAnsi(this.Setting.IpAddress);
                    IntPtr login = Marshal.StringToHGlobalAnsi(this.Setting.Login);
                    IntPtr password = Marshal.StringToHGlobalAnsi(this.Setting.Password);

                    // Only the address and login are logged; the password is not.
                    CommonHelper.RecLog("Hdvc InitCamera IpAddress:" + this.Setting.IpAddress + "  Login:" + this.Setting.Login, (ushort)LogLevel.COMMUNICATION);

                    initError = this.HdvcLib.Init((SByte*)ip.ToPointer(), this.Setting.PortNo, (SByte*)login.ToPointer(), (SByte*)password.ToPointer());
                    Marshal.FreeHGlobal(ip);
                    Marshal.FreeHGlobal(login);
                    Marshal.FreeHGlobal(password);

                    CommonHelper.RecLog("Hdvc InitCamera ret:" + initError, (ushort)LogLevel.COMMUNICATION);
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog(e.Message, (ushort)LogLevel.ERROR);
                    // An exception is turned into ERR_ERROR so that the failure branch below
                    // handles it in the same way as an error code.
                    initError = (int)ERR_CODE.ERR_ERROR;
                }

                // On failure both wrappers are finalized, which sets both flags to 0. New wrapper
                // objects are then created so that a later InitCamera call has something to work
                // with.
                if (initError != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("Init is Failed:" + initError.ToString(), (ushort)LogLevel.ERROR);
                    finalizeTrackingLib();
                    this.TrackingLib = new CAutoTrackingLib_Wrapper();
                    this.HdvcLib = new HdvcLib_Wrapper();
                    isConnection = false;
                    return;
                }

                // The conference side is marked ready before the tracking side starts, so
                // conference calls work even if the camera part fails.
                this.HdvcIsInitialized = 1;

                CommonHelper.RecLog("Hdvc ID:" + this.ID + " Initialized!", (ushort)LogLevel.INFORMATION);

                isConnection = true;
                CommonHelper.RecLog("Hdvc PTZcamera begin init.", (ushort)LogLevel.INFORMATION);
                if (this.TrackingLib != null)
                {
                    int retInit = (int)ERR_CODE.ERR_ERROR;
                    // The pointers start at IntPtr.Zero, so the finally block can free all three
                    // even if marshalling stops partway. FreeHGlobal ignores a zero pointer.
                    IntPtr ip = IntPtr.Zero, login = IntPtr.Zero, password = IntPtr.Zero;
                    try
                    {

                        ip = Marshal.StringToHGlobalAnsi(Setting.SubIpAddress);
                        login = Marshal.StringToHGlobalAnsi(Setting.SubLogin);
                        password = Marshal.StringToHGlobalAnsi(Setting.SubPassword);

                        // softwareType selects a full tracking init that also passes max zoom,
                        // mounting height, distance and angle. Otherwise InitWithNoTracking is
                        // called with only the connection data. The same flag later decides how
                        // much of the setting is pushed and polled.
                        if (WebSocketProcess.softwareType)
                        {
                            retInit = this.TrackingLib.Init((SByte*)ip.ToPointer(), Setting.PortNo, (SByte*)login.ToPointer(), (SByte*)password.ToPointer(), (short)Setting.MaxZoom, (short)Setting.PositionHeight, (short)Setting.PositionDistance, Setting.PositionAngle);
                        }
                        else
                        {
                            retInit = this.TrackingLib.InitWithNoTracking((SByte*)ip.ToPointer(), Setting.PortNo, (SByte*)login.ToPointer(), (SByte*)password.ToPointer());
                        }

                        CommonHelper.RecLog("Hdvc PTZcamera init end. IsInitialized :" + IsInitialized, (ushort)LogLevel.INFORMATION);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("Hdvc PTZcamera init error :" + e.ToString(), (ushort)LogLevel.ERROR);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ip);
                        Marshal.FreeHGlobal(login);
                        Marshal.FreeHGlobal(password);
                        // isConnection is set to true here whatever retInit turned out to be.
                        this.isConnection = true;
                    }
                    // The conference unit stays usable; the camera calls stay refused.
                    if (retInit != CommonValue.E_NOERROR)
                    {
                        this.IsInitialized = 0;
                        return;
                    }

                    // In tracking mode the whole setting is pushed: the template level is not
                    // sent, but the face target is. In the other mode only a max zoom ratio of 100
                    // is sent.
                    if (WebSocketProcess.softwareType)
                    {
                        this.updateTrackingLibSetting(false, true);
                    }
                    else
                    {
                        int retState = this.TrackingLib.SetCameraMaxZoomRatio((short)100);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetCameraMaxZoomRatio is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                    }

                    // IsInitialized must be 1 before these two calls, because
                    // GetImageAdjustCmdFeasibility and UpdateCameraStatus both return early unless
                    // it is 1. This fills retImageAdjust and the first status snapshot.
                    this.IsInitialized = 1;
                    this.GetImageAdjustCmdFeasibility(this.ID);

                    this.UpdateCameraStatus();
                    CommonHelper.RecLog("Camera ID:" + this.ID + " Initialized!", (ushort)LogLevel.INFORMATION);
                    //init ptz camera
                    this.IsInitialized = this.initPTZCamera(this.ID, Setting.SubIpAddress, Setting.SubLogin, Setting.SubPassword);
                }
                else
                {
                    // Without a TrackingLib instance the conference side is also marked unusable.
                    this.HdvcIsInitialized = 0;
                    isConnection = false;
                }
            }
        }

        /// <summary>
        /// Returns 1 when the PTZ connection is made and 0 otherwise. InitCamera stores the result
        /// directly as IsInitialized. The port comes from Setting.PortNo, not from a parameter.
        /// </summary>
        public ushort initPTZCamera(ushort cameraId, string ipAddress, string authUser, string authPassword)
        {
            ushort result = 0;
            // Up to three attempts. Each attempt builds a new PTZCamera, so no state from a failed
            // attempt carries over. The loop stops at the first success.
            for (int i = 0; i < 3; i++)
            {
                this.PtzCamera = new CACSDK.PTZCamera(cameraId, Program.rootPath);
                this.PtzCamera.SetIpAddressOfPTZCamera(ipAddress);
                this.PtzCamera.SetPortNumOfPTZCamera(Setting.PortNo.ToString());
                this.PtzCamera.setBasicAuthentication(authUser, authPassword);
                // The service gets both the camera and this device. The result of the last attempt
                // decides IsConnectionWithPTZCamera.
                if (PTZCameraService.sharedInstance().initConnection(this.PtzCamera, this) == true)
                {
                    result = 1;
                    break;
                }
            }
            if (result == 1)
            {
                this.IsConnectionWithPTZCamera = true;
            }
            else this.IsConnectionWithPTZCamera = false;
            return result;
        }
        /// <summary>
        /// Releases both native libraries through finalizeTrackingLib, which leaves both flags at
        /// 0. The PtzCamera object is not touched.
        /// </summary>
        public override void DeleteCamera()
        {
            finalizeTrackingLib();
        }

        /// <summary>
        /// Returns E_NOERROR when nothing needs reconnecting, 1 when only the image path changed,
        /// and 2 when the address, the camera type, or the sub address for the one type checked
        /// below changed. The new setting is stored and, when the device is initialized, pushed to
        /// the library whatever the return value.
        /// </summary>
        public override int UpdateCameraSetting(CameraSetting update, ImageNotifyTimer timerImg)
        {
            int retState = CommonValue.E_NOERROR;
            // When CheckValues reports a match, the method returns without storing update,
            // touching the frame timer or contacting the library.
            if (Setting.CheckValues(update))
            {
                return CommonValue.E_NOERROR;
            }
            if (Setting.IpAddress != update.IpAddress)
            {
                retState = 2;
            }
            else if (ushort.Parse(Setting.CameraType.ToString()) == (int)TrackingControl.Camera.CameraType.AW_HE130 && Setting.SubIpAddress != update.SubIpAddress)
            {
                retState = 2;
            }
            else if (!Setting.CameraType.Equals(update.CameraType))
            {
                retState = 2;
            }
            else if (Setting.ImagePath != update.ImagePath)
            {
                retState = 1;
            }
            else
            {
                retState = CommonValue.E_NOERROR;
            }
            // True only when the level differs, so updateTrackingLibSetting resends the template
            // matching priority only on a change.
            bool libSetTemplateMatchingLevel = !(Setting.TemplateMatchingLevel == update.TemplateMatchingLevel);
            bool libSetFaceRecognitionID;

            // Switching Detection to "manual" forces the face target to be resent even when its ID
            // is unchanged. Otherwise the target is resent only when the ID itself changed.
            if (Setting.Detection != update.Detection && update.Detection == "manual")
            {
                libSetFaceRecognitionID = true;
            }
            else
            {
                libSetFaceRecognitionID = !(Setting.FaceRecognitionID == update.FaceRecognitionID);
            }
            // A frame change restarts the image timer with the new rate. The order Stop, SetFrame,
            // Start keeps the timer from running while its frame is being changed.
            if (update.Frame != null)
            {
                if (!Setting.Frame.Equals(update.Frame) && timerImg != null)
                {
                    timerImg.Stop();
                    timerImg.SetFrame(Convert.ToUInt16(update.Frame));
                    timerImg.Start();
                }
            }
            Setting = update;
            // The setting is pushed only when the tracking side is ready. When it is not, Setting
            // is already replaced, and a later InitCamera in tracking mode pushes it from there.
            if (IsInitialized == 1)
            {
                this.updateTrackingLibSetting(libSetTemplateMatchingLevel, libSetFaceRecognitionID);
            }

            return retState;
        }

        /// <summary>
        /// Builds a new CameraStatus on each poll. Values that cannot be read keep the previous
        /// Status values. The new snapshot is compared with the old one, swapped in, and
        /// Setting.Detection is then synchronized from the library's reset bit. It returns
        /// IS_CHANGED FALSE or TRUE, plus DESCRIBED_BASE when Detection was rewritten, or ERR_ERROR
        /// when anything throws.
        /// </summary>
        public unsafe override int UpdateCameraStatus()
        {
            int retState, retGetAngleType, retGetControlCenterPos, retGetControlCenterPosArea, retGetPanTiltLimit;
            string retFocus;
            string retIris;
            int retGain, retWb, retShutter, retNdFilter;
            int focusAuto, irisAuto;
            int result;
            CameraStatus updateStatus = new CameraStatus();
            updateStatus.Connection = this.isConnection;
            bool resetMode = false;
            // Starts at 0, so every bit test below reads false if GetTrackingState fails.
            int state = 0;
            try
            {
                sbyte retAngleType;
                ushort retPosX, retPosY;
                int retLeftArea, retTopArea, retWidthArea, retHeightArea;
                sbyte retPanLimitUp, retPanLimitDown, retPanLimitLeft, retPanLimitRight;
                // All library reads, including the nested getters, happen inside one hold of
                // trackingLibLock, so no other command can interleave with this poll.
                lock (this.trackingLibLock)
                {
                    if (IsInitialized == 1)
                    {
                        CommonHelper.RecLog("before GetTrackingState ----------------------------", (ushort)LogLevel.ERROR);
                        retState = this.TrackingLib.GetTrackingState(&state);
                        CommonHelper.RecLog("after GetTrackingState ----------------------------", (ushort)LogLevel.ERROR);
                        // Angle type, control center and center area are read only in tracking
                        // mode.
                        if (WebSocketProcess.softwareType)
                        {
                            CommonHelper.RecLog("in WebSocketProcess.softwareType ----------------------------", (ushort)LogLevel.ERROR);
                            retGetAngleType = this.TrackingLib.GetAngleType(&retAngleType);
                            retGetControlCenterPos = this.TrackingLib.GetControlCenterPos(&retPosX, &retPosY);
                            retGetControlCenterPosArea = this.TrackingLib.GetControlCenterPosArea(&retLeftArea, &retTopArea, &retWidthArea, &retHeightArea);
                        }
                        else
                        {
                            CommonHelper.RecLog("out WebSocketProcess.softwareType ----------------------------", (ushort)LogLevel.ERROR);
                            // These values only satisfy C# definite assignment. They are read
                            // later only inside the softwareType branch, which the no-tracking
                            // mode never enters.
                            retGetAngleType = -1;
                            retGetControlCenterPos = -1;
                            retGetControlCenterPosArea = -1;

                            retAngleType = -1;
                            retPosX = 0;
                            retPosY = 0;
                            retLeftArea = -1;
                            retTopArea = -1;
                            retWidthArea = -1;
                            retHeightArea = -1;
                        }

                        CommonHelper.RecLog("before CamCmdGetPanTiltLimit ----------------------------", (ushort)LogLevel.ERROR);
                        retGetPanTiltLimit = this.TrackingLib.CamCmdGetPanTiltLimit(&retPanLimitUp, &retPanLimitDown, &retPanLimitLeft, &retPanLimitRight);
                        CommonHelper.RecLog("after CamCmdGetPanTiltLimit ----------------------------", (ushort)LogLevel.ERROR);
                        // Each image value is read only when its capability bit was set. A failed
                        // read (null here, a negative number for the int getters) keeps the
                        // previous status value, and a successful read also updates
                        // retImageAdjust.
                        if (this.retImageAdjust.focus)
                        {
                            retFocus = this.GetFocus();
                            if (retFocus != null)
                            {
                                updateStatus.Focus = retFocus;
                                this.retImageAdjust.focusValue = retFocus;
                            }
                            else
                            {
                                updateStatus.Focus = this.Status.Focus;
                            }
                        }
                        else
                        {
                            updateStatus.Focus = this.Status.Focus;
                        }
                        if (this.retImageAdjust.iris)
                        {
                            retIris = this.GetIris();
                            if (retIris != null)
                            {
                                updateStatus.Iris = retIris;
                                this.retImageAdjust.irisValue = retIris;
                            }
                            else
                            {
                                updateStatus.Iris = this.Status.Iris;
                            }
                        }
                        else
                        {
                            updateStatus.Iris = this.Status.Iris;
                        }
                        // FocusAuto reports a change, not the mode. It is true only when the mode
                        // differs from the previous poll. For example, a first read of 1 against
                        // int.MinValue gives true and stores 1; the next read of 1 gives false.
                        // The mode itself is stored in retImageAdjust.focusModeValue.
                        if (this.retImageAdjust.focusMode)
                        {
                            focusAuto = this.GetFocusAuto();
                            if (focusAuto >= 0)
                            {
                                if (this.lastFocusMode != focusAuto)
                                {
                                    updateStatus.FocusAuto = true;
                                    this.retImageAdjust.focusModeValue = focusAuto;
                                    this.lastFocusMode = focusAuto;
                                }
                                else
                                {
                                    updateStatus.FocusAuto = false;
                                }
                            }
                            else
                            {
                                updateStatus.FocusAuto = this.Status.FocusAuto;
                            }
                        }
                        // Same change detection as for the focus mode, using lastIrisMode and
                        // irisModeValue.
                        if (this.retImageAdjust.irisMode)
                        {
                            irisAuto = this.GetIrisAuto();
                            if (irisAuto >= 0)
                            {
                                if (this.lastIrisMode != irisAuto)
                                {
                                    updateStatus.IrisAuto = true;
                                    this.retImageAdjust.irisModeValue = irisAuto;
                                    this.lastIrisMode = irisAuto;
                                }
                                else
                                {
                                    updateStatus.IrisAuto = false;
                                }
                            }
                            else
                            {
                                updateStatus.IrisAuto = this.Status.IrisAuto;
                            }
                        }
                        // The gain, white balance, shutter and ND filter getters return -1 on
                        // failure. Only values of 0 or more are taken, and anything else keeps the
                        // previous status value.
                        if (this.retImageAdjust.gain)
                        {
                            retGain = this.GetGain();
                            if (retGain >= 0)
                            {
                                updateStatus.Gain = retGain;
                                this.retImageAdjust.gainValue = retGain;
                            }
                            else
                            {
                                updateStatus.Gain = this.Status.Gain;
                            }
                        }
                        if (this.retImageAdjust.wb)
                        {
                            retWb = this.GetWbValue();
                            if (retWb >= 0)
                            {
                                updateStatus.Wb = retWb;
                                this.retImageAdjust.wbValue = retWb;
                            }
                            else
                            {
                                updateStatus.Wb = this.Status.Wb;
                            }
                        }
                        if (this.retImageAdjust.shutter)
                        {
                            retShutter = this.GetShutter();
                            if (retShutter >= 0)
                            {
                                updateStatus.Shutter = retShutter;
                                this.retImageAdjust.shutterValue = retShutter;
                            }
                            else
                            {
                                updateStatus.Shutter = this.Status.Shutter;
                            }
                        }
                        if (this.retImageAdjust.ndFilter)
                        {
                            retNdFilter = this.GetNDFilter();
                            if (retNdFilter >= 0)
                            {
                                updateStatus.NdFilter = retNdFilter;
                                this.retImageAdjust.ndFilterValue = retNdFilter;
                            }
                            else
                            {
                                updateStatus.NdFilter = this.Status.NdFilter;
                            }
                        }
                        // A pending preset image update is consumed here. When the flag is set it
                        // is cleared, and the snapshot keeps its default image fields. When it is
                        // not set, imageUpdate is set to false and imageList is emptied.
                        if (this.recordList.update)
                        {
                            this.recordList.update = false;
                        }
                        else
                        {
                            updateStatus.imageUpdate = false;
                            updateStatus.imageList.Clear();
                        }
                        // GetSdcardState calls GetPriorityMode and GetRecState, which take
                        // trackingLibLock again on this thread. The SD state is read on every poll
                        // whether or not GetTrackingState succeeded.
                        int sd = GetSdcardState();
                        retsdState = sd;
                        updateStatus.sdRecord = sd;
                        retImageAdjust.sdRecordValue = sd;

                        if (retState == CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("in retState == CommonValue.E_NOERROR ----------------------------", (ushort)LogLevel.ERROR);
                            // State bits: 0x02 Detection, 0x20 Tracking, 0x08 Lost, 0x800
                            // FaceRecognition. Angle is inverted and is true when 0x10 is clear.
                            // For example, state 0x22 gives Detection true, Tracking true, Lost
                            // false and Angle true.
                            updateStatus.Detection = (state & 0x02) == 0x00 ? false : true;
                            updateStatus.Tracking = (state & 0x20) == 0x00 ? false : true;                            
                            updateStatus.Lost = (state & 0x08) == 0x00 ? false : true;                            
                            updateStatus.Angle = (state & 0x10) == 0x00 ? true : false;                            
                            updateStatus.FaceRecognition = (state & 0x800) == 0x00 ? false : true;                            
                            // All nine preset flags are set on every successful state read, with
                            // no per-preset check.
                            updateStatus.Preset[0] = true;
                            updateStatus.Preset[1] = true;
                            updateStatus.Preset[2] = true;
                            updateStatus.Preset[3] = true;
                            updateStatus.Preset[4] = true;
                            updateStatus.Preset[5] = true;
                            updateStatus.Preset[6] = true;
                            updateStatus.Preset[7] = true;
                            updateStatus.Preset[8] = true;
                            // Each of these reads is checked on its own. A failure only logs and
                            // leaves that field at its CameraStatus default.
                            if (WebSocketProcess.softwareType)
                            {
                                if (retGetAngleType == CommonValue.E_NOERROR)
                                {
                                    updateStatus.AngleType = (ushort)retAngleType;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetAngleType is Failed:" + retGetAngleType.ToString(), (ushort)LogLevel.ERROR);
                                }

                                if (retGetControlCenterPos == CommonValue.E_NOERROR)
                                {
                                    updateStatus.TargetPosition[0] = retPosX;
                                    updateStatus.TargetPosition[1] = retPosY;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetControlCenterPos is Failed:" + retGetControlCenterPos.ToString(), (ushort)LogLevel.ERROR);
                                }

                                if (retGetControlCenterPosArea == CommonValue.E_NOERROR)
                                {
                                    updateStatus.TargetPositionSetArea.area_x = retLeftArea;
                                    updateStatus.TargetPositionSetArea.area_y = retTopArea;
                                    updateStatus.TargetPositionSetArea.area_width = retWidthArea;
                                    updateStatus.TargetPositionSetArea.area_height = retHeightArea;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetControlCenterPosArea is Failed:" + retGetControlCenterPosArea.ToString(), (ushort)LogLevel.ERROR);
                                }
                            }
                            if (retGetPanTiltLimit == CommonValue.E_NOERROR)
                            {
                                // The signed limits are cast unchecked, so a limit of -1 would
                                // appear as 65535.
                                updateStatus.PanTiltLimit[0] = (ushort)retPanLimitUp;
                                updateStatus.PanTiltLimit[1] = (ushort)retPanLimitDown;
                                updateStatus.PanTiltLimit[2] = (ushort)retPanLimitLeft;
                                updateStatus.PanTiltLimit[3] = (ushort)retPanLimitRight;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetPanTiltLimit is Failed:" + retGetPanTiltLimit.ToString(), (ushort)LogLevel.ERROR);
                            }
                        }
                        else
                        {
                            // A busy return and other failures differ only in what is logged. In
                            // both cases the state fields stay at their defaults for this poll.
                            if (retState == (int)ERR_CODE.ERR_BUSY)
                            {
                                CommonHelper.RecLog("else 111 retState == CommonValue.E_NOERROR ----------------------------", (ushort)LogLevel.ERROR);
                            }
                            else
                            {
                                CommonHelper.RecLog("else 222 retState == CommonValue.E_NOERROR ----------------------------", (ushort)LogLevel.ERROR);
                                CommonHelper.RecLog("GetTrackingState is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                            }
                        }
                    }
                    else
                    {
                        CommonHelper.RecLog("else BIG retState == CommonValue.E_NOERROR ----------------------------", (ushort)LogLevel.ERROR);
                        retState = (int)ERR_CODE.ERR_ERROR;
                    }
                }

                // CheckValues returning true means the new snapshot matches the old one, which
                // yields IS_CHANGED.FALSE.
                if (this.Status.CheckValues(updateStatus))
                {
                    result = (int)TrackingControl.Camera.IS_CHANGED.FALSE;
                }
                else
                {
                    result = (int)TrackingControl.Camera.IS_CHANGED.TRUE;
                }
                CommonHelper.RecLog("after Status.CheckValues(updateStatus) ----------------------------", (ushort)LogLevel.ERROR);
                // Locks the old Status object while swapping, so code that locks Status reads
                // either the old snapshot or the new one.
                lock (this.Status)
                {
                    this.Status = updateStatus;
                }
                if (retState == CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("second retState == CommonValue.E_NOERROR ----------------------------", (ushort)LogLevel.ERROR);
                    if (IsInitialized == 1)
                    {
                        // Bit 0x40 drives Setting.Detection: set means "auto", clear means
                        // "manual". Each rewrite adds DESCRIBED_BASE to result. The two conditions
                        // need opposite bit values, so at most one of them fires per poll.
                        resetMode = (state & 0x40) == 0x00 ? false : true;
                        if (this.Setting.Detection == "auto" && resetMode == false)
                        {
                            this.Setting.Detection = "manual";
                            result += (int)TrackingControl.Camera.IS_CHANGED.DESCRIBED_BASE;
                        }
                        if (this.Setting.Detection == "manual" && resetMode == true)
                        {
                            this.Setting.Detection = "auto";
                            result += (int)TrackingControl.Camera.IS_CHANGED.DESCRIBED_BASE;
                        }
                    }
                }
                CommonHelper.RecLog("last live UpdateCameraStatus ----------------------------", (ushort)LogLevel.ERROR);
                return result;
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("last catch:::::--------" + e, (ushort)LogLevel.ERROR);
                CommonHelper.RecLog("UpdateCameraStatus is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Collects audio support and, for H.264 streams 1 to 4, the transmit flag, resolution and
        /// frame rate. Reads that fail leave the defaults in streamParam in place and are only logged.
        /// </summary>
        public unsafe MStreamParamDate GetStreamParamDate(ushort cameraID)
        {
            // One-element ID array, so the DAL lookup and the MStreamParamDate constructor work on
            // this camera alone. Any field that the library reads below do not overwrite keeps the
            // constructor's value.
            ushort[] ids = { cameraID };
            Dictionary<ushort, ArrayList> list = CameraDal.GetCameraAddressLoginPassword(ids);
            MStreamParamDate streamParam = new MStreamParamDate(ids, list);

            int retState = -1;
            try
            {
                // The address comes from the stored setting of cameraID, which need not be this
                // instance's ID or its in-memory Setting.
                CameraSetting thisSetting = CameraDal.GetCameraSetting(cameraID);
                streamParam.ip = thisSetting.IpAddress;
                lock (this.trackingLibLock)
                {
                    if (IsInitialized == 1)
                    {
                        int audioMode = 0;
                        // A read that fails leaves audioIsOn at its constructor value.
                        retState = this.TrackingLib.CamCmdGetAudioSupportMode(&audioMode);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            streamParam.audioIsOn = audioMode;
                        }
                        else
                        {
                            CommonHelper.RecLog("CamCmdGetAudioSupportMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        //--------------- Get H264TransmitMode  
                        bool transmitMode = false;
                        int channel = 1;
                        // Channels 1 to 4 map to array indexes 0 to 3. Transmit mode, resolution
                        // and frame rate are read separately, so one failed read does not skip the
                        // others.
                        for (; channel <= 4; channel++)
                        {
                            retState = this.TrackingLib.CamCmdGetH264TransmitMode(channel, &transmitMode);
                            if (retState == CommonValue.E_NOERROR)
                            {
                                streamParam.H264TransmitIsOn[channel - 1] = transmitMode;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264TransmitMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                            }

                            int retResolution = 0;
                            retState = this.TrackingLib.CamCmdGetH264Resolution(channel, &retResolution);
                            if (retState == CommonValue.E_NOERROR)
                            {
                                streamParam.resolution[channel - 1] = retResolution;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264Resolution is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                            }

                            int retFrameRate = 0;
                            retState = this.TrackingLib.CamCmdGetH264FrameRate(channel, &retFrameRate);
                            if (retState == CommonValue.E_NOERROR)
                            {
                                streamParam.frameRate[channel - 1] = retFrameRate;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264FrameRate is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("GetStreamParamDate is failed:" + ex.Message, (ushort)LogLevel.ERROR);
            }
            return streamParam;
        }
        
        /// <summary>
        /// Builds the message for cmdName. It starts with a 32-byte zero-padded ASCII header. With
        /// resp set, it continues with a 4-digit camera ID, the zoom text, four 32-byte area fields
        /// and then the raw image bytes. An unknown name gives null. When resp is false, or the
        /// zoom or image cannot be read, only the header is returned.
        /// </summary>
        public byte[] CreateImageCommandData(string cmdName, bool resp)
        {
            string nameHeader;
            if (cmdName == "Image")
            {
                nameHeader = "notify,Image";
            }
            else if (cmdName == "GetImage")
            {
                nameHeader = "response,GetImage";
            }
            else if (cmdName == "Record")
            {
                nameHeader = "response,Record";
            }
            else if (cmdName == "SubImage")
            {
                nameHeader = "notify,SubImage";
            }
            else
            {
                return null;
            }

            // Pads the header with zero bytes up to 32. "notify,Image" has 12 characters and gets
            // 20 zero bytes. All four headers fit, and a header longer than 32 characters would
            // make the array size negative and throw.
            var resultOnlyHeader = Encoding.ASCII.GetBytes(nameHeader).Concat(new byte[32 - nameHeader.Length]).ToArray();

            if (resp == false)
            {
                return resultOnlyHeader;
            }

            // ID 7 becomes "0007". IDs above 9999, such as the default 0xffff, produce 5 digits,
            // which moves every later field by one byte.
            byte[] cameraID = Encoding.ASCII.GetBytes(ID.ToString("0000"));

            // null means the tracking side is not ready or the zoom read failed. In either case
            // the header alone is sent.
            byte[] zoomBytes = GetZoom();
            if (zoomBytes == null)
            {
                return resultOnlyHeader;
            }

            // A non-zero return means the image data could not be refreshed, so no stale image
            // bytes are appended.
            if (UpdateCameraImageData() != 0)
            {
                return resultOnlyHeader;
            }

            byte[] patternValue = GetPattern();
            byte[] trackingAreaValue = GetTrackingArea();
            byte[] faceAreaValue = GetFaceArea();
            byte[] upperBodyAreaValue = GetUpperBodyArea();

            // Field order in the message: header, ID, zoom, pattern, tracking area, face area,
            // upper body area.
            var resultWithCommandData = resultOnlyHeader.Concat(cameraID.Concat(zoomBytes.Concat(patternValue.Concat(trackingAreaValue.Concat(faceAreaValue.Concat(upperBodyAreaValue)))))).ToArray();

            int resultWithCommandDataLen = resultWithCommandData.Length;
            int imageBufferLengthInt = (int)imageBufferLength;
            byte[] resultWithImageData = new byte[resultWithCommandDataLen + imageBufferLengthInt];

            // typeSize is 1 for byte, so the BlockCopy byte count equals the element count.
            int typeSize = Marshal.SizeOf(resultWithImageData.GetType().GetElementType());
            Buffer.BlockCopy(resultWithCommandData, 0, resultWithImageData, 0, resultWithCommandDataLen * typeSize);
            // The image goes directly after the command fields, and only imageBufferLength bytes
            // of it are copied.
            Buffer.BlockCopy(imageBuffer, 0, resultWithImageData, resultWithCommandDataLen, imageBufferLengthInt);
            return resultWithImageData;
        }

        /// <summary>
        /// Reads the current face recognition target image and name into the fixed buffers. On
        /// success it records the image length and sets EnabledFaceRecognition. It returns the
        /// library's code, or -1 when an exception occurs before the call returns.
        /// </summary>
        public unsafe int UpdateFaceRecognitionData()
        {
            int retState = -1;
            try
            {
                lock (this.trackingLibLock)
                {
                    // Passed in as the buffer capacity. The library overwrites it with the number
                    // of bytes it actually wrote.
                    int size = MAX_FACE_RECOGNITION_BUF_SIZE;
                    // Both buffers are pinned so that the native call can write into them without
                    // the GC moving them.
                    fixed (Byte* ptr = &faceRecImageBuffer[0], targetGetPtr = &faceRecTargetName[0])
                    {
                        retState = this.TrackingLib.GetFaceRecognitionTarget((SByte*)ptr, &size, (SByte*)targetGetPtr);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            faceRecBufferLength = size;
                            EnabledFaceRecognition = true;
                        }
                        else
                        {
                            CommonHelper.RecLog("GetFaceRecognitionTarget is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return retState;
            }

            // While no image length has ever been recorded, the name buffer is zeroed, so the
            // message carries an all-zero name rather than old bytes.
            if (faceRecBufferLength == 0)
            {
                for (int i = 0; i < faceRecTargetName.Length; i++)
                {
                    faceRecTargetName[i] = 0;
                }
            }
            return retState;
        }

        /// <summary>
        /// Builds the face recognition notify: a 32-byte header ("notify,FaceRecognition" is 22
        /// characters plus 10 zero bytes), the 4-digit ID, the 512-byte name, then the face image
        /// re-encoded as a 46x46 JPEG. Without image data the message ends after the name (32+4+512
        /// = 548 bytes). It returns null when the read fails or the image cannot be decoded or
        /// drawn.
        /// </summary>
        public byte[] CreateFaceRecognitionCommandData()
        {
            string nameHeader = "notify,FaceRecognition";

            byte[] headerBuf = Encoding.ASCII.GetBytes(nameHeader).Concat(new byte[32 - nameHeader.Length]).ToArray();

            byte[] cameraID = Encoding.ASCII.GetBytes(ID.ToString("0000"));

            // Refreshes the buffers first. Any non-zero code aborts with null, so a failed read
            // never reuses old data.
            if (UpdateFaceRecognitionData() != 0)
            {
                return null;
            }
            var result = headerBuf.Concat(cameraID.Concat(faceRecTargetName)).ToArray();

            // A recorded length of zero or less means there is no image, and the text part is
            // returned alone.
            if (faceRecBufferLength <= 0)
            {
                return result;
            }
            byte[] resultWithImageData;
            int typeSize;
            try
            {
                // Copies only the valid part of the buffer, so Bitmap decodes exactly the bytes
                // the library reported.
                resultWithImageData = new byte[faceRecBufferLength];
                typeSize = Marshal.SizeOf(resultWithImageData.GetType().GetElementType());
                Buffer.BlockCopy(faceRecImageBuffer, 0, resultWithImageData, 0, faceRecBufferLength);
                // The stream stays open: the bitmap reads from it while it is drawn.
                MemoryStream stream = new MemoryStream(resultWithImageData);

                Bitmap originalImage = new Bitmap(stream);

                // The whole source image is scaled into 46x46, so the aspect ratio is not kept.
                Bitmap resizedImg = new Bitmap(46, 46);
                // GDI+ drawing is serialized on the shared CommonValue.LockGraphics lock, so it
                // does not run alongside other drawing that uses the same lock.
                lock (CommonValue.LockGraphics)
                {
                    Graphics canvas = Graphics.FromImage(resizedImg);
                    canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    if (originalImage != null)
                    {
                        canvas.DrawImage(originalImage, 0, 0, 46, 46);
                    }
                }
                using (stream = new MemoryStream())
                {
                    resizedImg.Save(stream, ImageFormat.Jpeg);
                    stream.Close();
                    // MemoryStream.ToArray still works after Close, so reading the JPEG bytes
                    // after closing is valid.
                    resultWithImageData = stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Create Face Recognition Command Data Failed(during image drawing):" + ex.Message, (ushort)LogLevel.ERROR);
                return null;
            }

            // totalResult is the text part followed by the JPEG bytes.
            int resultLen = result.Length;
            int imageDataLength = resultWithImageData.Length;
            byte[] totalResult = new byte[resultLen + imageDataLength];

            Buffer.BlockCopy(result, 0, totalResult, 0, resultLen * typeSize);
            Buffer.BlockCopy(resultWithImageData, 0, totalResult, resultLen, imageDataLength);

            return totalResult;
        }

        /// <summary>
        /// Reports connected unconditionally. Status.Connection and the initialization flags are
        /// not consulted.
        /// </summary>
        public override bool GetConnected()
        {
            return true;
        }

        /// <summary>
        /// Returns the zoom position times 100 as ASCII text with at least three digits: 1.5 gives
        /// "150", 0.05 gives "005", and 12.3 gives "1230", a 4-byte field. It returns null when the
        /// tracking side is not ready, the read fails or the call throws.
        /// </summary>
        public unsafe byte[] GetZoom()
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return null;
                    }
                    int ret;
                    // This local hides the zoom field, so the field is not updated by this read.
                    double zoom;
                    ret = this.TrackingLib.CamCmdGetZoomPos(&zoom);
                    if (ret == CommonValue.E_NOERROR)
                    {
                        return Encoding.ASCII.GetBytes((zoom * 100).ToString("000"));
                    }
                    else
                    {
                        CommonHelper.RecLog("CamCmdGetZoomPos is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return null;
            }
        }

        /// <summary>
        /// Maps the last snapshot to a device code, checked in this order: not initialized or
        /// disconnected gives the raw value 9, Lost gives DEVICE_STATUS_ERROR, Detection gives
        /// TRACKING_ON, and everything else gives TRACKING_OFF. No library call is made.
        /// </summary>
        public ushort GetState()
        {
            if (IsInitialized != 1)
            {
                return 9;
            }
            if (this.Status.Connection == false)
            {
                return 9;
            }
            // Lost is checked before Detection, so a snapshot with both set reports an error.
            if (this.Status.Lost == true)
            {
                return (ushort)deviceStatus.DEVICE_STATUS_ERROR;
            }
            if (this.Status.Detection == true)
            {
                return (ushort)deviceStatus.DEVICE_STATUS_TRACKING_ON;
            }

            return (ushort)deviceStatus.DEVICE_STATUS_TRACKING_OFF;
        }

        /// <summary>
        /// Formats the pattern area as "x,y,width,height" in ASCII, padded with zeros to 32 bytes.
        /// For example, 10,20,300,400 gives 13 characters followed by 19 zero bytes. Text longer
        /// than 32 characters makes the padding size negative, and the allocation throws.
        /// </summary>
        public byte[] GetPattern()
        {
            string dataStr = patternArea.area_x.ToString() + ","
                           + patternArea.area_y.ToString() + ","
                           + patternArea.area_width.ToString() + ","
                           + patternArea.area_height.ToString();

            return Encoding.ASCII.GetBytes(dataStr).Concat(new byte[32 - dataStr.Length]).ToArray();
        }

        /// <summary>
        /// Same 32-byte "x,y,width,height" field as GetPattern, built from trackingArea.
        /// </summary>
        public byte[] GetTrackingArea()
        {
            string dataStr = trackingArea.area_x.ToString() + ","
                           + trackingArea.area_y.ToString() + ","
                           + trackingArea.area_width.ToString() + ","
                           + trackingArea.area_height.ToString();

            return Encoding.ASCII.GetBytes(dataStr).Concat(new byte[32 - dataStr.Length]).ToArray();
        }

        /// <summary>
        /// Same 32-byte field layout as GetPattern, built from faceDetectionArea.
        /// </summary>
        public byte[] GetFaceArea()
        {
            string dataStr = faceDetectionArea.area_x.ToString() + ","
                           + faceDetectionArea.area_y.ToString() + ","
                           + faceDetectionArea.area_width.ToString() + ","
                           + faceDetectionArea.area_height.ToString();

            return Encoding.ASCII.GetBytes(dataStr).Concat(new byte[32 - dataStr.Length]).ToArray();
        }

        /// <summary>
        /// Same 32-byte field layout as GetPattern, built from upperBodyDetectionArea.
        /// </summary>
        public byte[] GetUpperBodyArea()
        {
            string dataStr = upperBodyDetectionArea.area_x.ToString() + ","
                           + upperBodyDetectionArea.area_y.ToString() + ","
                           + upperBodyDetectionArea.area_width.ToString() + ","
                           + upperBodyDetectionArea.area_height.ToString();

            return Encoding.ASCII.GetBytes(dataStr).Concat(new byte[32 - dataStr.Length]).ToArray();
        }

        /// <summary>
        /// Reads the capability bitmask and fills retImageAdjust. For each supported control it
        /// stores the current value, and for gain, white balance, shutter and ND filter also the
        /// list of allowed values. It returns that same shared instance, or null when the device is
        /// not ready, the read fails or an exception occurs.
        /// </summary>
        public unsafe CameraImageAdjust GetImageAdjustCmdFeasibility(int id)
        {
            int ret;
            try
            {
                int capabilityBits;
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return null;
                    }
                    // Bits: 0x01 focus, 0x02 focus mode, 0x04 iris, 0x08 iris mode, 0x10 gain,
                    // 0x20 white balance, 0x40 AWB, 0x80 ABB, 0x100 shutter, 0x200 ND filter. For
                    // example, 0x31 enables focus, gain and white balance only.
                    ret = this.TrackingLib.CamCmdGetImageAdjustCmdFeasibility(&capabilityBits);
                    if (ret == CommonValue.E_NOERROR)
                    {
                        retImageAdjust.id = id;
                        // The nested getters take trackingLibLock again on this thread, which the
                        // reentrant lock allows. An unsupported focus or iris keeps whatever value
                        // was stored before.
                        retImageAdjust.focus = (capabilityBits & 0x01) == 0x00 ? false : true;
                        if (retImageAdjust.focus)
                        {
                            retImageAdjust.focusValue = this.GetFocus();
                        }
                        retImageAdjust.focusMode = (capabilityBits & 0x02) == 0x00 ? false : true;
                        if (retImageAdjust.focusMode)
                        {
                            retImageAdjust.focusModeValue = this.GetFocusAuto();
                        }
                        retImageAdjust.iris = (capabilityBits & 0x04) == 0x00 ? false : true;
                        if (retImageAdjust.iris)
                        {
                            retImageAdjust.irisValue = this.GetIris();
                        }
                        retImageAdjust.irisMode = (capabilityBits & 0x08) == 0x00 ? false : true;
                        if (retImageAdjust.irisMode)
                        {
                            retImageAdjust.irisModeValue = this.GetIrisAuto();
                        }
                        // An unsupported list control gets a null list and the value -1. SetGain
                        // and the other stepping setters then fail in their catch blocks with
                        // ERR_ERROR.
                        retImageAdjust.gain = (capabilityBits & 0x10) == 0x00 ? false : true;
                        if (retImageAdjust.gain)
                        {
                            retImageAdjust.gainList = this.GetGainCapability();
                            retImageAdjust.gainValue = this.GetGain();
                        }
                        else
                        {
                            retImageAdjust.gainList = null;
                            retImageAdjust.gainValue = -1;
                        }
                        retImageAdjust.wb = (capabilityBits & 0x20) == 0x00 ? false : true;
                        if (retImageAdjust.wb)
                        {
                            retImageAdjust.wbList = this.GetWbCapability();
                            retImageAdjust.wbValue = this.GetWbValue();
                        }
                        else
                        {
                            retImageAdjust.wbList = null;
                            retImageAdjust.wbValue = -1;
                        }
                        // AWB and ABB are actions rather than readable values, so only their flags
                        // are stored.
                        retImageAdjust.awb = (capabilityBits & 0x40) == 0x00 ? false : true;
                        retImageAdjust.abb = (capabilityBits & 0x80) == 0x00 ? false : true;
                        retImageAdjust.shutter = (capabilityBits & 0x100) == 0x00 ? false : true;
                        if (retImageAdjust.shutter)
                        {
                            retImageAdjust.shutterList = this.GetShutterCapability();
                            retImageAdjust.shutterValue = this.GetShutter();
                        }
                        else
                        {
                            retImageAdjust.shutterList = null;
                            retImageAdjust.shutterValue = -1;
                        }
                        retImageAdjust.ndFilter = (capabilityBits & 0x200) == 0x00 ? false : true;
                        if (retImageAdjust.ndFilter)
                        {
                            retImageAdjust.ndFilterList = this.GetNDFilterCapability();
                            retImageAdjust.ndFilterValue = this.GetNDFilter();
                        }
                        else
                        {
                            retImageAdjust.ndFilterList = null;
                            retImageAdjust.ndFilterValue = -1;
                        }
                        return retImageAdjust;
                    }
                    else
                    {
                        CommonHelper.RecLog("CamCmdGetImageAdjustCmdFeasibility is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdGetImageAdjustCmdFeasibility is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return null;
            }
        }

        /// <summary>
        /// Reads the focus position with up to three attempts, 2 ms apart, while holding
        /// trackingLibLock. The result is the position times 100 with at least three digits, so
        /// 0.42 gives "042". All attempts failing, or an exception (which stops the retries at
        /// once), gives null.
        /// </summary>
        public unsafe string GetFocus()
        {
            int ret = -1;
            double focusPos = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = this.TrackingLib.CamCmdGetFocusPos(&focusPos);
                        if (ret == CommonValue.E_NOERROR)
                        {
                            return (focusPos * 100).ToString("000");
                        }
                        // Sleeping with the lock held makes every other TrackingLib call wait
                        // through the retries.
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetFocus is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
                if (ret != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetFocus is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Same retry and format rules as GetFocus, applied to the iris position.
        /// </summary>
        public unsafe string GetIris()
        {
            int ret = -1;
            double irisPos = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = this.TrackingLib.CamCmdGetIrisPos(&irisPos);
                        if (ret == CommonValue.E_NOERROR)
                        {
                            return (irisPos * 100).ToString("000");
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetIris is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
                if (ret != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetIris is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the raw focus mode from the library, or -1 when not ready, after three failed
        /// attempts, or on an exception. UpdateCameraStatus treats any negative value as a failed
        /// read.
        /// </summary>
        public unsafe int GetFocusAuto()
        {
            int ret = -1;
            int mode = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = this.TrackingLib.CamCmdGetFocusMode(&mode);
                        if (ret == CommonValue.E_NOERROR)
                        {
                            return mode;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetFocusAuto is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetFocusAuto is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Same retry pattern as GetFocusAuto, for the iris mode.
        /// </summary>
        public unsafe int GetIrisAuto()
        {
            int ret = -1;
            int mode = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = this.TrackingLib.CamCmdGetIrisMode(&mode);
                        if (ret == CommonValue.E_NOERROR)
                        {
                            return mode;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetIrisAuto is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetIrisAuto is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns 1 or 0 from the recording state, and -1 in every other case: no PtzCamera, a
        /// priority mode other than 1, 4, 8 or 9, a failed read, an unlisted state or an exception.
        /// </summary>
        public int GetSdcardState()
        {
            int ret = -1;

            try
            {
                if(PtzCamera == null) return -1;
                int priorityMode = GetPriorityMode();

                // Comparing the text forms is the same as comparing the numbers, so only priority
                // modes 1, 4, 8 and 9 pass.
                if (priorityMode.ToString() != "1" && priorityMode.ToString() != "4" && priorityMode.ToString() != "8" && priorityMode.ToString() != "9")
                {
                    return -1;
                }

                int cardState = GetRecState();

                if (cardState < 0) return -1;
                // Formatted as uppercase hex with at least two digits. State 65 becomes "41" and
                // returns 1, and 64 becomes "40" and returns 0. Values above 255 give three or
                // more digits and fall through to -1.
                string cardStateHex = String.Format("{0:X2}", cardState);

                if (cardStateHex == "41") return 1;
                if (cardStateHex == "40") return 0;

                return -1;


            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdGetSdState is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                CommonHelper.RecLog(e.ToString(), (ushort)LogLevel.ERROR);
                return -1;
            }
        }

        /// <summary>
        /// Returns the single character at index i. Substring throws when i is outside the string.
        /// </summary>
        private string subState(string state,int i)
        {
            return state.Substring(i, 1);
        }

        /// <summary>
        /// Same three-attempt retry pattern as the other getters. Returns the raw priority mode or
        /// -1.
        /// </summary>
        public unsafe int GetPriorityMode()
        {
            int retState = -1;
            int state = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetPriorityMode(&state);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return state;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetPriorityMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetPriorityMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }
        /// <summary>
        /// Reads the model name into a 32-byte buffer and returns the text up to the first NUL.
        /// Every failure returns the string "-1" rather than null.
        /// </summary>
        public unsafe string GetModelName()
        {
            int retState = -1;

            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (-1).ToString();
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        SByte[] str = new SByte[32];
                        fixed (SByte* ptr = &str[0])
                        {
                            retState = this.TrackingLib.CamCmdGetModelName(ptr);
                        }
                        if (retState == CommonValue.E_NOERROR)
                        {
                            Byte[] bytValue = new Byte[str.Length];
                            // BlockCopy copies raw bytes, so the sbyte buffer keeps its bit
                            // patterns in the byte array.
                            Buffer.BlockCopy(str, 0, bytValue, 0, str.Length);
                            // Encoding.Default is the system ANSI code page, matching the ANSI
                            // strings used elsewhere with the native libraries.
                            string strReturn = Encoding.Default.GetString(bytValue);
                            // A buffer with no NUL makes IndexOf return -1. Substring then throws,
                            // and the catch returns "-1".
                            return strReturn.Substring(0, strReturn.IndexOf("\0"));
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetPriorityMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return (-1).ToString();
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetPriorityMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return (-1).ToString();
                }
                return (-1).ToString();
            }
        }
        /// <summary>
        /// Returns the raw recording state used by GetSdcardState, or -1 after the same retry and
        /// failure handling as the other getters.
        /// </summary>
        public unsafe int GetRecState()
        {
            int retState = -1;
            int state = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetRecState(&state);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return state;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetRecState is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetRecState is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the raw gain value, or -1 when not ready, after three failed attempts, or on an
        /// exception.
        /// </summary>
        public unsafe int GetGain()
        {
            int retState = -1;
            int gain = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetGain(&gain);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return gain;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetGain is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetGain is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the raw white balance value with the same retry and -1 rules.
        /// </summary>
        public unsafe int GetWbValue()
        {
            int retState = -1;
            int wbValue = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetWbValue(&wbValue);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return wbValue;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetWbValue is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetWbValue is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the raw shutter value with the same retry and -1 rules.
        /// </summary>
        public unsafe int GetShutter()
        {
            int retState = -1;
            int retShutter=0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetShutter(&retShutter);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return retShutter;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetShutter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetShutter is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns the raw ND filter value with the same retry and -1 rules.
        /// </summary>
        public unsafe int GetNDFilter()
        {
            int retState = -1;
            int retNDFilter = 0;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdGetNDFilter(&retNDFilter);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return retNDFilter;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetNDFilter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdGetNDFilter is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Sends a tracking target point after checking it against imageWidth and imageHeight. It
        /// returns the library code, or ERR_ERROR when not ready, out of range or on an exception.
        /// </summary>
        public int SetTrackingTargetPos(ushort posX, ushort posY)
        {
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                // For an unsigned value only the upper bound can reject. With a width of 1920, x =
                // 1919 is sent and x = 1920 is refused.
                if (posX < 0 || posX >= imageWidth)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                if (posY < 0 || posY >= imageHeight)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                try
                {
                    int retState = this.TrackingLib.SetTrackingTargetPos(posX, posY);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetTrackingTargetPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetTrackingTargetPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return (int)ERR_CODE.ERR_ERROR;
                }
            }
        }

        /// <summary>
        /// Turns tracking on or off by mapping the bool to ACTION_ON or ACTION_OFF. Any exception
        /// becomes ERR_ERROR.
        /// </summary>
        public int SetTrackingAction(bool action)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState;
                    if (action)
                    {
                        retState = this.TrackingLib.SetTrackingAction((sbyte)TrackingControl.Camera.Action.ACTION_ON);
                    }
                    else
                    {
                        retState = this.TrackingLib.SetTrackingAction((sbyte)TrackingControl.Camera.Action.ACTION_OFF);
                    }
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetTrackingAction is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch
            {
                CommonHelper.RecLog("SetTrackingAction is Failed:" + ((int)ERR_CODE.ERR_ERROR).ToString(), (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Same range checks and return rules as SetTrackingTargetPos, but sets the control center
        /// point instead.
        /// </summary>
        public int SetControlCenterPos(ushort posX, ushort posY)
        {
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                if (posX < 0 || posX >= imageWidth)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                if (posY < 0 || posY >= imageHeight)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }
                try
                {
                    int retState = this.TrackingLib.SetControlCenterPos(posX, posY);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetControlCenterPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetControlCenterPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return (int)ERR_CODE.ERR_ERROR;
                }
            }
        }

        /// <summary>
        /// The type is narrowed to sbyte unchecked, so 200 would be sent as -56.
        /// </summary>
        public int SetAngleType(ushort type)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.SetAngleType((sbyte)type);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetAngleType is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("SetAngleType is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Passes the speed straight to the library and returns its code, or ERR_ERROR when not
        /// ready or on an exception. SetTiltSpeed, SetZoomSpeed and SetZoomPosition follow the same
        /// pattern.
        /// </summary>
        public int SetPanSpeed(double speed)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetPanSpeed(speed);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetPanSpeed is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPanSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Tilt counterpart of SetPanSpeed, with the same return rules.
        /// </summary>
        public int SetTiltSpeed(double speed)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetTiltSpeed(speed);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetTiltSpeed is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetTiltSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// After a successful move command, PTZCameraService is asked for the current pan and tilt
        /// of the PTZ camera, still under trackingLibLock.
        /// </summary>
        public int SetPanTiltSpeed(double pan, double tilt)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetPanTiltSpeed(pan, tilt);
                    if (retState == CommonValue.E_NOERROR)
                    {
                        PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);
                    }
                    else
                    {
                        CommonHelper.RecLog("CamCmdSetPanTiltSpeed is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPanTiltSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Zoom speed pass-through, with the same gating and return rules as SetPanSpeed.
        /// </summary>
        public int SetZoomSpeed(double speed)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetZoomSpeed(speed);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetZoomSpeed is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetZoomSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Absolute zoom position pass-through, with the same return rules.
        /// </summary>
        public int SetZoomPosition(double position)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetZoomPos(position);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetZoomPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetZoomPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        
        /// <summary>
        /// Picks a face recognition target at point (x, y) under the fixed name "Target", with the
        /// 512-byte name size. On success EnabledFaceRecognition is cleared, so the image has to be
        /// read again through UpdateFaceRecognitionData.
        /// </summary>
        public unsafe int SetFaceRecognitionTarget(uint x, uint y)
        {
            int retState = (int)ERR_CODE.ERR_ERROR;

            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return retState;
                }
                try
                {
                    IntPtr target = Marshal.StringToHGlobalAnsi("Target");
                    retState = this.TrackingLib.SetFaceRecognitionTarget((SByte*)target.ToPointer(), (int)MAX_TARGET_NAME_SIZE, (int)x, (int)y);
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return (int)ERR_CODE.ERR_ERROR;
                }
            }
            if (retState != CommonValue.E_NOERROR)
            {
                CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
            }
            else
            {
                EnabledFaceRecognition = false;
            }

            return retState;
        }

        /// <summary>
        /// Maps the bool to 1 or 0 for the library and returns its code, or ERR_ERROR when not
        /// ready or on an exception.
        /// </summary>
        public int SetFaceRecognitionMode(bool mode)
        {
            int retState = (int)ERR_CODE.ERR_ERROR;
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return retState;
                    }
                    int modeValue;
                    if (mode)
                    {
                        modeValue = 1;
                    }
                    else
                    {
                        modeValue = 0;
                    }
                    retState = this.TrackingLib.SetFaceRecognitionMode((sbyte)modeValue);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetFaceRecognitionMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("SetFaceRecognitionMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }
        
        /// <summary>
        /// Sets one pan or tilt limit. The direction is matched case-sensitively against "up",
        /// "down", "left" and "right". Anything else sends COMMAND_NO. The value is narrowed to
        /// sbyte unchecked, so 200 would be sent as -56.
        /// </summary>
        public int SetPanTiltLimit(string direction, ushort value)
        {
            int retState = (int)ERR_CODE.ERR_ERROR;

            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return retState;
                }

                sbyte direct = (sbyte)TrackingControl.Camera.PanTiltLimit.COMMAND_NO;
                if (direction == "up")
                {
                    direct = (sbyte)TrackingControl.Camera.PanTiltLimit.COMMAND_UP;
                }
                if (direction == "down")
                {
                    direct = (sbyte)TrackingControl.Camera.PanTiltLimit.COMMAND_DOWN;
                }
                if (direction == "left")
                {
                    direct = (sbyte)TrackingControl.Camera.PanTiltLimit.COMMAND_LEFT;
                }
                if (direction == "right")
                {
                    direct = (sbyte)TrackingControl.Camera.PanTiltLimit.COMMAND_RIGHT;
                }

                try
                {
                    retState = this.TrackingLib.CamCmdSetPanTiltLimit(direct, (sbyte)value);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetPanTiltLimit is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("CamCmdSetPanTiltLimit is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return (int)ERR_CODE.ERR_ERROR;
                }
            }

        }
       

        /// <summary>
        /// Focus position pass-through, with the same gating and ERR_ERROR rules as the other
        /// setters.
        /// </summary>
        public int SetFocusPosition(double position)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetFocusPos(position);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetFocusPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetFocusPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

       

        /// <summary>
        /// Sends the focus mode value unchanged. GetFocusAuto reads it back.
        /// </summary>
        public int SetFocusAuto(int status)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetFocusMode(status);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetFocusMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetFocusMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Iris position pass-through, with the same return rules.
        /// </summary>
        public int SetIrisPosition(double position)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetIrisPos(position);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetIrisPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetIrisPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Sends the iris mode value unchanged. GetIrisAuto reads it back.
        /// </summary>
        public int SetIrisAuto(int status)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSetIrisMode(status);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetIrisMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetIrisMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// val is a step through gainList starting at the current gainValue, and the result wraps
        /// around the list. For list [0,3,6,9]: current 9 with +1 gives 0, current 0 with -1 gives
        /// 9, and current 3 with +1 gives 6. A missing list, or a step that lands past Count,
        /// throws and returns ERR_ERROR.
        /// </summary>
        public int SetGain(int val)
        {
            // If the current value is not in the list, this value is sent unchanged.
            int value = this.retImageAdjust.gainValue;
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    // The loop does not stop at a match, so with duplicate entries the last match
                    // decides. gainValue is not changed here; the next status poll refreshes it.
                    for (int i = 0; i < retImageAdjust.gainList.Count; i++)
                    {
                        if (retImageAdjust.gainList[i] == retImageAdjust.gainValue)
                        {
                            // Only an exact overshoot of one wraps to the front. For example,
                            // index 3 with +2 in a 4-entry list reaches 5 and throws in the else
                            // branch.
                            if (i + val == retImageAdjust.gainList.Count)
                            {
                                value = retImageAdjust.gainList[0];
                            }
                            else if (i + val < 0)
                            {
                                value = retImageAdjust.gainList[retImageAdjust.gainList.Count - 1];
                            }
                            else
                            {
                                value = retImageAdjust.gainList[i + val];
                            }
                        }
                    }
                    int retState = this.TrackingLib.CamCmdSetGain(value);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetGain is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetGain is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Same wrapping step as SetGain, applied to wbList and wbValue.
        /// </summary>
        public int SetWbValue(int val)
        {
            int value = this.retImageAdjust.wbValue;
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    for (int i = 0; i < retImageAdjust.wbList.Count; i++)
                    {
                        if (retImageAdjust.wbList[i] == retImageAdjust.wbValue)
                        {
                            if (i + val == retImageAdjust.wbList.Count)
                            {
                                value = retImageAdjust.wbList[0];
                            }
                            else if (i + val < 0)
                            {
                                value = retImageAdjust.wbList[retImageAdjust.wbList.Count - 1];
                            }
                            else
                            {
                                value = retImageAdjust.wbList[i + val];
                            }
                        }
                    }
                    int retState = this.TrackingLib.CamCmdSetWbValue(value);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetWbValue is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetWbValue is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Same wrapping step as SetGain, applied to shutterList and shutterValue.
        /// </summary>
        public int SetShutter(int val)
        {
            int value = this.retImageAdjust.shutterValue;
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    for (int i = 0; i < retImageAdjust.shutterList.Count; i++)
                    {
                        if (retImageAdjust.shutterList[i] == retImageAdjust.shutterValue)
                        {
                            if (i + val == retImageAdjust.shutterList.Count)
                            {
                                value = retImageAdjust.shutterList[0];
                            }
                            else if (i + val < 0)
                            {
                                value = retImageAdjust.shutterList[retImageAdjust.shutterList.Count - 1];
                            }
                            else
                            {
                                value = retImageAdjust.shutterList[i + val];
                            }
                        }
                    }
                    int retState = this.TrackingLib.CamCmdSetShutter(value);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetShutter is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetShutter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Same wrapping step as SetGain, applied to ndFilterList and ndFilterValue.
        /// </summary>
        public int SetNDFilter(int val)
        {
            int value = this.retImageAdjust.ndFilterValue;
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    for (int i = 0; i < retImageAdjust.ndFilterList.Count; i++)
                    {
                        if (retImageAdjust.ndFilterList[i] == retImageAdjust.ndFilterValue)
                        {
                            if (i + val == retImageAdjust.ndFilterList.Count)
                            {
                                value = retImageAdjust.ndFilterList[0];
                            }
                            else if (i + val < 0)
                            {
                                value = retImageAdjust.ndFilterList[retImageAdjust.ndFilterList.Count - 1];
                            }
                            else
                            {
                                value = retImageAdjust.ndFilterList[i + val];
                            }
                        }
                    }
                    int retState = this.TrackingLib.CamCmdSetNDFilter(value);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSetNDFilter is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetNDFilter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Starts automatic white balance. The result can only be seen through later polls.
        /// </summary>
        public int SetAWB()
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdExecAWB();
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdExecAWB is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecAWB is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Starts the ABB action, with the same gating and return rules as SetAWB.
        /// </summary>
        public int SetABB()
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdExecABB();
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdExecABB is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecABB is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Passes a button code to the library unchanged and returns its result.
        /// </summary>
        public int SetUserControl(int btn)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdExecUserControl(btn);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdExecUserControl is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecUserControl is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }
        /// <summary>
        /// The preset number is narrowed to sbyte unchecked, so values above 127 wrap to negative
        /// numbers. SavePreset does the same.
        /// </summary>
        public int LoadPreset(ushort number)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdLoadPreset((sbyte)number);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdLoadPreset is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdLoadPreset is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Stores the current camera position under this preset number in the camera, not in the
        /// database.
        /// </summary>
        public int SavePreset(ushort number)
        {
            try
            {
                lock (this.trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }
                    int retState = this.TrackingLib.CamCmdSavePreset((sbyte)number);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("CamCmdSavePreset is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSavePreset is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Marks a preset image change for the next UpdateCameraStatus poll, which clears the flag
        /// again.
        /// </summary>
        public void UpdatePresetImage(int id)
        {
            this.recordList.update = true;
            this.recordList.id = id;
        }

        /// <summary>
        /// Pushes Setting into TrackingLib. This method does not check IsInitialized, because
        /// InitCamera calls it before setting IsInitialized to 1. Each failed call is logged and
        /// the next one still runs. Only an exception skips the remaining steps.
        /// </summary>
        private unsafe void updateTrackingLibSetting(bool templateMatchingLevelUpdate, bool faceRecognitionIdUpdate)
        {

            try
            {
                lock (this.trackingLibLock)
                {
                    int retState;

                    // The max zoom ratio is sent in both modes. Everything after it applies only
                    // in tracking mode.
                    retState = this.TrackingLib.SetCameraMaxZoomRatio((Int16)Setting.MaxZoom);
                    if (retState != CommonValue.E_NOERROR)
                    {
                        CommonHelper.RecLog("SetCameraMaxZoomRatio is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }

                    if (WebSocketProcess.softwareType)
                    {


                        retState = this.TrackingLib.SetCameraPosHeight((Int16)Setting.PositionHeight);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetCameraPosHeight is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        retState = this.TrackingLib.SetTargetDistance((Int16)Setting.PositionDistance);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetTargetDistance is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        retState = this.TrackingLib.SetTargetAngle(Setting.PositionAngle);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetTargetAngle is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        // A true AngleMode sends 255 for that angle type. Otherwise the stored
                        // zoom is divided by 100, so 350 is sent as 3.5.
                        double angleType0, angleType1, angleType2;
                        if (Setting.AngleMode[0])
                        {
                            angleType0 = 255;
                        }
                        else
                        {
                            angleType0 = (double)Setting.AngleZoom[0] / 100;
                        }

                        if (Setting.AngleMode[1])
                        {
                            angleType1 = 255;
                        }
                        else
                        {
                            angleType1 = (double)Setting.AngleZoom[1] / 100;
                        }

                        if (Setting.AngleMode[2])
                        {
                            angleType2 = 255;
                        }
                        else
                        {
                            angleType2 = (double)Setting.AngleZoom[2] / 100;
                        }

                        retState = this.TrackingLib.SetAngleTypeZoomPos(angleType0, angleType1, angleType2);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetAngleTypeZoomPos is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                        
                        SByte modeValue;
                        // Only the exact text "auto" selects 1. Any other value, including null,
                        // selects 0.
                        if (Setting.Detection == "auto")
                        {
                            modeValue = 1;
                        }
                        else
                        {
                            modeValue = 0;
                        }
                        retState = this.TrackingLib.SetDetectMode(modeValue);

                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetDetectMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        if (Setting.AutoStart)
                        {
                            modeValue = 1;
                        }
                        else
                        {
                            modeValue = 0;
                        }
                        retState = this.TrackingLib.SetAutoTrackingStartMode(modeValue);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetAutoTrackingStartMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        // "home" selects 1 and anything else 0. The wait seconds go with it
                        // unchanged.
                        if (Setting.Lost == "home")
                        {
                            modeValue = 1;
                        }
                        else
                        {
                            modeValue = 0;
                        }
                        retState = this.TrackingLib.SetTargetLostAction(modeValue, Setting.LostActionWaitSec);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetTargetLostAction is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }



                        // Sensitivity is narrowed to sbyte unchecked before sending.
                        modeValue = (SByte)Setting.Sensitivity;
                        retState = this.TrackingLib.SetSensitivity(modeValue);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetSensitivity is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        if (templateMatchingLevelUpdate)
                        {
                            modeValue = (SByte)Setting.TemplateMatchingLevel;
                            retState = this.TrackingLib.SetTemplateMatchingPriority(modeValue);
                            if (retState != CommonValue.E_NOERROR)
                            {
                                CommonHelper.RecLog("SetTemplateMatchingPriority is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                            }

                        }

                        // The mask area is written and then read back. On a successful read
                        // Setting.DisableArea is overwritten, so it holds the values the library
                        // actually kept.
                        int area_left = Setting.DisableArea.area_x;
                        int area_top = Setting.DisableArea.area_y;
                        int area_width = Setting.DisableArea.area_width;
                        int area_height = Setting.DisableArea.area_height;
                        retState = this.TrackingLib.SetTrackingMaskArea(area_left, area_top, area_width, area_height);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetTrackingMaskArea is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                        retState = this.TrackingLib.GetTrackingMaskArea(&area_left, &area_top, &area_width, &area_height);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("GetTrackingMaskArea is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                        else
                        {
                            Setting.DisableArea.area_x = area_left;
                            Setting.DisableArea.area_y = area_top;
                            Setting.DisableArea.area_width = area_width;
                            Setting.DisableArea.area_height = area_height;
                        }

                        // Two auto-detect mask bands are built from DetectArea. The first spans
                        // from the top with height DetectArea[0], and the second starts at y =
                        // DetectArea[1]. Both use the fixed width 4096, and the second also uses
                        // height 4096. For example, {200, 3000} gives bands starting at y 0 and y
                        // 3000.
                        area_left = 0;
                        area_top = 0;
                        area_width = 4096;
                        int area1Height = Setting.DetectArea[0];
                        int area2X = 0;
                        int area2Y = Setting.DetectArea[1];
                        int area2Width = 4096;
                        int area2Height = 4096;

                        retState = this.TrackingLib.SetAutoDetectMaskArea(area_left, area_top, area_width,
                            area1Height,
                            area2X,
                            area2Y, area2Width,
                            area2Height);
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetAutoDetectMaskArea is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);

                        }
                        // A non-empty scene file name sends nothing and counts as success. An
                        // empty name sends SetSceneFile(null).
                        if (Setting.SceneFileName != "")
                        {
                            retState = CommonValue.E_NOERROR;
                        }
                        else
                        {
                            retState = this.TrackingLib.SetSceneFile(null);
                        }
                        if (retState != CommonValue.E_NOERROR)
                        {
                            CommonHelper.RecLog("SetSceneFile is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }

                        // Runs only when UpdateCameraSetting or InitCamera asked for it. A set ID
                        // loads the stored face image and name and sends them; a null ID sends
                        // null data with zero sizes.
                        if (faceRecognitionIdUpdate)
                        {
                            if (Setting.FaceRecognitionID != null)
                            {
                                // The ID is converted with Convert.ToUInt16, so text that is not a
                                // number throws. The outer catch logs it.
                                MFaceRecognition faceRecognition = FaceRecognitionDal.GetFaceRecognition(Convert.ToUInt16(Setting.FaceRecognitionID));
                                if (faceRecognition != null)
                                {
                                    // The stored contents are Base64. Invalid Base64 throws
                                    // FormatException, and empty contents make &fileContents[0]
                                    // throw. Both end in the outer catch.
                                    Byte[] fileContents = Convert.FromBase64String(faceRecognition.face_contents);

                                    IntPtr target = Marshal.StringToHGlobalAnsi(faceRecognition.target_name);
                                    fixed (Byte* ptr = &fileContents[0])
                                    {
                                        // The image bytes go with their exact length, and the name
                                        // goes with the fixed 512-byte size.
                                        retState = this.TrackingLib.SetFaceRecognitionTarget((SByte*)ptr, fileContents.Length, (SByte*)target.ToPointer(), (int)MAX_TARGET_NAME_SIZE);
                                        if (retState != CommonValue.E_NOERROR)
                                        {
                                            CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                                        }
                                        else
                                        {
                                            EnabledFaceRecognition = false;
                                        }
                                    }
                                }
                                else
                                {
                                    CommonHelper.RecLog("Face Recognition File is invalid.", (ushort)LogLevel.ERROR);
                                }
                            }
                            else
                            {
                                retState = this.TrackingLib.SetFaceRecognitionTarget(null, 0, null, 0);
                                if (retState != CommonValue.E_NOERROR)
                                {
                                    CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                                }
                                else
                                {
                                    EnabledFaceRecognition = false;
                                }
                            }
                        }
                    }                            
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("updateTrackingLibSetting is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Each wrapper is freed under its own lock and set to null. IsInitialized (HdvcIsInitialized
        /// for the conference library) goes to 2 while clearing and to 0 afterwards, so calls that
        /// check it stop using the library.
        /// </summary>
        private void finalizeTrackingLib()
        {
            try
            {
                // TrackingLib is finalized first, then HdvcLib, each under its own lock. One try
                // surrounds both blocks, so an exception while clearing TrackingLib also skips the
                // HdvcLib block.
                lock (this.trackingLibLock)
                {
                    if (this.TrackingLib != null)
                    {
                        CommonHelper.RecLog("Hdvc ID:" + this.ID + " SubCamera Finalizing...", (ushort)LogLevel.INFORMATION);
                        IsInitialized = 2;
                        this.TrackingLib.Clear();
                        this.TrackingLib.Dispose();
                        this.TrackingLib = null;
                        IsInitialized = 0;
                        CommonHelper.RecLog("Hdvc ID:" + this.ID + " SubCamera Finalized!", (ushort)LogLevel.INFORMATION);
                    }
                }
                lock (this.HdvcLibLock)
                {
                    if (this.HdvcLib != null)
                    {
                        CommonHelper.RecLog("Hdvc ID:" + this.ID + " Finalizing...", (ushort)LogLevel.INFORMATION);
                        HdvcIsInitialized = 2;
                        this.HdvcLib.Clear();
                        this.HdvcLib.Dispose();
                        this.HdvcLib = null;
                        HdvcIsInitialized = 0;
                        CommonHelper.RecLog("Hdvc ID:" + this.ID + " Finalized!", (ushort)LogLevel.INFORMATION);
                    }

                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("Hdvc ID:" + this.ID + " Finalized Error", (ushort)LogLevel.INFORMATION);
                CommonHelper.RecLog("Clear of TrackingLib is Failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Aims the PTZ camera at a click in its own view. It sets the view size, has the service
        /// refresh zoom and pan/tilt, and computes the angle from LastPan, LastTilt and zoomValue.
        /// On success it stores the result as TempPan and TempTilt and sends the move. It returns 0
        /// or -1, and LastPan is not updated.
        /// </summary>
        public int PtzClick(uint position_x, uint position_y, uint view_x, uint view_y)
        {
            if (this.IsConnectionWithPTZCamera == true)
            {
                String[] angle = new String[2];
                PtzCamera.SetViewSizeOfPTZCamera((double)view_x, (double)view_y);
                PTZCameraService.sharedInstance().getZoomValue(this.PtzCamera);
                PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);
                if (this.PtzCamera.ClickPTZCamera(LastPan, LastTilt, (double)position_x, (double)position_y, zoomValue, ref angle) == 0)
                {
                    global::TrackingControl.Common.Helper.cmnParsingRawData parser = new global::TrackingControl.Common.Helper.cmnParsingRawData();
                    // The calculation returns pan and tilt as hex strings; hexToDec converts them
                    // to numbers for TempPan and TempTilt.
                    TempPan = parser.hexToDec(angle[0]);
                    TempTilt = parser.hexToDec(angle[1]);
                    PTZCameraService.sharedInstance().setPanTiltPosition(this.PtzCamera, angle[0], angle[1]);
                    return 0;
                }
                else return -1;
            }
            else return -1;

        }

        /// <summary>
        /// Same as PtzClick but for a click in the helper camera view. The zoom is not used, and
        /// the click point is remembered.
        /// </summary>
        public int SubClick(double position_x, double position_y, uint view_x, uint view_y)
        {
            if (this.IsConnectionWithPTZCamera == true)
            {
                String[] angle = new String[2];
                PtzCamera.SetViewSizeOfSubCamera((double)view_x, (double)view_y);
                PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);
                if (this.PtzCamera.ClickSubCamera(LastPan, LastTilt, position_x, position_y, ref angle) == 0)
                {
                    // The click point is stored only after the angle calculation succeeds.
                    subClickX = position_x;
                    subClickY = position_y;
                    global::TrackingControl.Common.Helper.cmnParsingRawData parser = new global::TrackingControl.Common.Helper.cmnParsingRawData();
                    TempPan = parser.hexToDec(angle[0]);
                    TempTilt = parser.hexToDec(angle[1]);
                    PTZCameraService.sharedInstance().setPanTiltPosition(this.PtzCamera, angle[0], angle[1]);
                    return 0;
                }
                else return -1;
            }
            else return -1;

        }

        /// <summary>
        /// Zooms and aims at the region between two click points. canvasID picks the sub camera
        /// view or the PTZ view for both the view size and the calculation. On success the computed
        /// newZoom is sent as a ratio and then pan/tilt. It returns 0, or -1 when disconnected,
        /// when the calculation fails, or when no angle came back (the zoom has already been sent
        /// by then).
        /// </summary>
        public int PtzTwoClick(double position_x, double position_y, double position2_x, double position2_y, uint view_x, uint view_y, string canvasID, ref double newZoom)
        {
            if (this.IsConnectionWithPTZCamera == true)
            {
                uint result = 0;
                String[] angle = new String[2];

                // Only the two sub-view canvas IDs use the sub camera. Every other ID, including
                // unknown ones, uses the PTZ view.
                if (canvasID.Equals("tracking_control_area_sub") || canvasID.Equals("tracking_control_area_sub_image_canvas"))
                {
                    PtzCamera.SetViewSizeOfSubCamera((double)view_x, (double)view_y);
                }
                else
                {
                    PtzCamera.SetViewSizeOfPTZCamera((double)view_x, (double)view_y);
                }
                PTZCameraService.sharedInstance().getZoomValue(this.PtzCamera);
                PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);

                // The sub camera calculation takes no zoom input, while the PTZ calculation also
                // uses zoomValue.
                if (canvasID.Equals("tracking_control_area_sub") || canvasID.Equals("tracking_control_area_sub_image_canvas"))
                {
                    result = PtzCamera.ClickSubCameraTwoPoints(LastPan, LastTilt, position_x, position_y, position2_x, position2_y, ref newZoom, ref angle);
                }
                else
                {
                    result = PtzCamera.ClickPTZCameraTwoPoints(LastPan, LastTilt, position_x, position_y, position2_x, position2_y, zoomValue, ref newZoom, ref angle);
                }

                if (result == 0)
                {
                    PTZCameraService.sharedInstance().setZoomByRatioConnection(this.PtzCamera, newZoom);
                    global::TrackingControl.Common.Helper.cmnParsingRawData parser = new global::TrackingControl.Common.Helper.cmnParsingRawData();
                    if (angle != null && angle.Length != 0)
                    {
                        TempPan = parser.hexToDec(angle[0]);
                        TempTilt =  parser.hexToDec(angle[1]);
                        PTZCameraService.sharedInstance().setPanTiltPosition(this.PtzCamera, angle[0], angle[1]);
                        return 0;
                    }
                    else return -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Starts a calibration. It sets both view sizes and resets marketsData to 25 unconfirmed
        /// points, each with pan and tilt "-1". Only indexes 6 to 8, 11 to 13 and 16 to 18 are
        /// written later, through buttons 7 to 9, 12 to 14 and 17 to 19.
        /// </summary>
        public int CalibrationBtnClick(uint PtzViewX, uint PtzViewY, uint SubViewX, uint SubViewY)
        {
            PtzCamera.SetViewSizeOfPTZCamera((double)PtzViewX, (double)PtzViewY);
            PtzCamera.SetViewSizeOfSubCamera((double)SubViewX, (double)SubViewY);
            marketsData = new CalibrationMarketsData();
            marketsData.marketsData = new MarketPointData[25];
            for (int i = 0; i < 25; i++)
            {
                marketsData.marketsData[i].isConfirm = false;
                marketsData.marketsData[i].panValue = "-1";
                marketsData.marketsData[i].tiltValue = "-1";
            }
            return 0;
        }

        /// <summary>
        /// Forwards the click to ClickGeneralButton and always returns 0, whether or not the camera
        /// moved.
        /// </summary>
        public int CalibrationSubClick(uint btnNum, uint x, uint y)
        {
            ClickGeneralButton(btnNum, x, y);
            return 0;
        }

        /// <summary>
        /// Confirms a calibration point. After asking the service for the current pan and tilt, it
        /// stores LastPan and LastTilt as angle strings in slot btnNum - 1 and marks the slot
        /// confirmed. Button numbers outside the nine handled ones change nothing, and 0 is always
        /// returned.
        /// </summary>
        public int CalibrationSubConfirm(ushort btnNum)
        {
            PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);
            global::TrackingControl.Common.Helper.cmnParsingRawData parser = new global::TrackingControl.Common.Helper.cmnParsingRawData();
            if (btnNum == 7)
            {
                marketsData.marketsData[6].isConfirm = true;
                marketsData.marketsData[6].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[6].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 8)
            {
                marketsData.marketsData[7].isConfirm = true;
                marketsData.marketsData[7].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[7].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 9)
            {
                marketsData.marketsData[8].isConfirm = true;
                marketsData.marketsData[8].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[8].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 12)
            {
                marketsData.marketsData[11].isConfirm = true;
                marketsData.marketsData[11].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[11].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 13)
            {
                marketsData.marketsData[12].isConfirm = true;
                marketsData.marketsData[12].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[12].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 14)
            {
                marketsData.marketsData[13].isConfirm = true;
                marketsData.marketsData[13].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[13].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 17)
            {
                marketsData.marketsData[16].isConfirm = true;
                marketsData.marketsData[16].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[16].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 18)
            {
                marketsData.marketsData[17].isConfirm = true;
                marketsData.marketsData[17].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[17].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }
            if (btnNum == 19)
            {
                marketsData.marketsData[18].isConfirm = true;
                marketsData.marketsData[18].panValue = parser.angleToString(parser.hexToAngle(LastPan));
                marketsData.marketsData[18].tiltValue = parser.angleToString(parser.hexToAngle(LastTilt));
            }

            return 0;
        }

        /// <summary>
        /// Removes the entry with key 0 from the shared camera array, whatever this instance's ID
        /// is.
        /// </summary>
        public int CalibrationSubCancel()
        {
            CommonData.CameraArray.Remove((ushort)0);
            return 0;
        }

        public int CalibrationSubUpdate()
        {
            IsCalibration = true;
            return 0;
        }

        /// <summary>
        /// Passes the target camera ID to the PTZ object and runs the calibration calculation on
        /// marketsData. A non-null result ends calibration mode and returns 0; otherwise it returns
        /// -1 and IsCalibration stays as it was.
        /// </summary>
        public int CalibrationOK(ushort cameraId)
        {
            PtzCamera.setNormalCameraId(cameraId);
            if (PtzCamera.CaculateForGeneralCalibration(marketsData) != null)
            {
                IsCalibration = false;
                return 0;
            }
            return -1;
        }    

        /// <summary>
        /// Promotes the last computed TempPan and TempTilt to LastPan and LastTilt. The fields are
        /// static, so the change applies to every instance at once.
        /// </summary>
        public static void updateLastPanLastTilt()
        {
               LastPan = TempPan;
               LastTilt = TempTilt;
        }

        /// <summary>
        /// Reads the whole StreamSource from position 0 into a byte array. It returns null when
        /// there is no stream, the stream is empty or anything throws. Disposing the BinaryReader
        /// also closes the source stream.
        /// </summary>
        public byte[] BitmapImageToByteArray(BitmapImage bmp)
        {
            byte[] byteArray = null;

            try
            {
                Stream stream = bmp.StreamSource;
                if (stream != null && stream.Length > 0)
                {
                    stream.Position = 0;
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        byteArray = br.ReadBytes((int)stream.Length);
                    }
                }
            }
            catch { }

            return byteArray;
        }
        
        /// <summary>
        /// For a calibration button: if the point is already confirmed, its stored pan and tilt
        /// strings are reused. Otherwise the angle is computed from the click in the sub camera
        /// view. Either way the result becomes TempPan and TempTilt and is sent to the camera.
        /// Other button numbers leave the angle entries null.
        /// </summary>
        private void ClickGeneralButton(uint button, double X, double Y)
           {
               String[] angle = new String[2];
               String panStr = "-1";
               String tiltStr = "-1";
               PTZCameraService.sharedInstance().getPanTiltPosition(this.PtzCamera);

               switch (button)
               {
                   case 7:
                       panStr = marketsData.marketsData[6].panValue;
                       tiltStr = marketsData.marketsData[6].tiltValue;
                       if (marketsData.marketsData[6].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
                   case 8:
                       panStr = marketsData.marketsData[7].panValue;
                       tiltStr = marketsData.marketsData[7].tiltValue;
                       if (marketsData.marketsData[7].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;

                   case 9:
                       panStr = marketsData.marketsData[8].panValue;
                       tiltStr = marketsData.marketsData[8].tiltValue;
                       if (marketsData.marketsData[8].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;

                   case 12:
                       panStr = marketsData.marketsData[11].panValue;
                       tiltStr = marketsData.marketsData[11].tiltValue;
                       if (marketsData.marketsData[11].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
                   case 13:
                       panStr = marketsData.marketsData[12].panValue;
                       tiltStr = marketsData.marketsData[12].tiltValue;
                       if (marketsData.marketsData[12].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
                   case 14:
                       panStr = marketsData.marketsData[13].panValue;
                       tiltStr = marketsData.marketsData[13].tiltValue;
                       if (marketsData.marketsData[13].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;

                   case 17:
                       panStr = marketsData.marketsData[16].panValue;
                       tiltStr = marketsData.marketsData[16].tiltValue;
                       if (marketsData.marketsData[16].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
                   case 18:
                       panStr = marketsData.marketsData[17].panValue;
                       tiltStr = marketsData.marketsData[17].tiltValue;
                       if (marketsData.marketsData[17].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
                   case 19:
                       panStr = marketsData.marketsData[18].panValue;
                       tiltStr = marketsData.marketsData[18].tiltValue;
                       if (marketsData.marketsData[18].isConfirm == true)
                       {
                           angle[0] = panStr;
                           angle[1] = tiltStr;
                       }
                       else
                           this.PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref angle);
                       break;
               }


               // The conversion and move run for every button number, including those the switch
               // did not handle.
               global::TrackingControl.Common.Helper.cmnParsingRawData parser = new global::TrackingControl.Common.Helper.cmnParsingRawData();
               TempPan = parser.hexToDec(angle[0]);
               TempTilt = parser.hexToDec(angle[1]);
               PTZCameraService.sharedInstance().setPanTiltPosition(this.PtzCamera, angle[0], angle[1]);

           }

        /// <summary>
        /// "start" sets SD recording mode 1 and "end" sets mode 0. Any other text returns -1
        /// without contacting the camera.
        /// </summary>
        public int SettingRecord(string sdMsg)
        {
            int retState = -1;

            try
            {      
                if (sdMsg == "start")
                {
                    retState = setSdRecMode(1);
                }
                else if (sdMsg == "end")
                {
                    retState = setSdRecMode(0);
                }

                return retState;
            }
            catch (Exception e)
            {
                _logger.Info(String.Format("SD Record catch {0}", e.InnerException));
                return retState;
            }
        }
        
        /// <summary>
        /// Retries the mode change up to three times, 2 ms apart, under trackingLibLock. It returns
        /// E_NOERROR on success and -1 for every failure.
        /// </summary>
        public int setSdRecMode(int mode)
        {
            int retState = -1;
            lock (this.trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }
                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        retState = this.TrackingLib.CamCmdSetSdRecMode(mode);
                        if (retState == CommonValue.E_NOERROR)
                        {
                            return retState;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdSetSdRecMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (retState != CommonValue.E_NOERROR)
                {
                    CommonHelper.RecLog("CamCmdSetSdRecMode is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Deletes the preset only from the database; the camera is not contacted. It returns
        /// E_NOERROR or -1.
        /// </summary>
        public int DelPreset(ushort id, ushort preset)
        {
            try
            {
                CameraDal.DeletePreset(id, preset);

                return CommonValue.E_NOERROR;
            }
            catch(Exception ex)
            {
                _logger.Info(String.Format("INIT del catch {0}", ex.InnerException));
                return -1;
            }
        }

        #region >> IHdvc <<

        /// <summary>
        /// Returns 1 when the endpoint at ipAddress is in a call or is sending content, and 0 in
        /// every other case. That includes an empty address, an unready conference side, a failed
        /// call and an exception. The result of the native call is checked only after the state has
        /// been mapped.
        /// </summary>
        public unsafe int GetConfInfo(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                CommonHelper.RecLog("GetConfInfo ipAddress is null or empty.", (ushort)LogLevel.COMMUNICATION);
                return 0;
            }

            CommonHelper.RecLog("GetConfInfo start.  ipAddress:" + ipAddress, (ushort)LogLevel.COMMUNICATION);
            if (HdvcIsInitialized != 1)
            {
                CommonHelper.RecLog("GetConfInfo is NOT_INITIALIZED.", (ushort)LogLevel.COMMUNICATION);
                return 0;
            }
            try
            {
                int ret;
                int state;
                IntPtr ipIntPtr = Marshal.StringToHGlobalAnsi(ipAddress);
                ret = this.HdvcLib.HdvcCmdGetConfInfo(&state, (SByte*)ipIntPtr.ToPointer());
                Marshal.FreeHGlobal(ipIntPtr);

                CommonHelper.RecLog("GetConfInfo ipaddress:" + ipAddress + "  state:" + state, (ushort)LogLevel.COMMUNICATION);
                CommonHelper.RecLog("GetConfInfo of the result ret:" + ret, (ushort)LogLevel.COMMUNICATION);
                // Only these three conference states count as online.
                if (state == (int)HdvcStateEnum.DuringCall || state == (int)HdvcStateEnum.ContentionSharingSent || state == (int)HdvcStateEnum.ContentionSharingSent_H239)
                {
                    state = 1;//isOnline
                }
                else
                {
                    state = 0;//isOffline
                }
                if (ret == 0)
                {
                    return state;
                }
                CommonHelper.RecLog("HdvcCmdGetConfInfo is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                return 0;
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("HdvcCmdGetConfInfo is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return 0;
            }
        }


        /// <summary>
        /// Reads the conference address book into two fixed buffers and splits them into 100
        /// entries, each with a name and an IP decoded as UTF-8 and cut at the first NUL. Empty
        /// slots become entries with empty strings, so a successful read always returns 100
        /// entries. It returns null when not ready, when the call fails or on an exception.
        /// </summary>
        public unsafe List<MAddressData> GetAddress()
        {
            CommonHelper.RecLog("GetAddress start.", (ushort)LogLevel.COMMUNICATION);
            lock (HdvcLibLock)
            {
                if (HdvcIsInitialized != 1)
                {
                    CommonHelper.RecLog("GetAddress is NOT_INITIALIZED.", (ushort)LogLevel.COMMUNICATION);
                    return null;
                }
                CommonHelper.RecLog("GetAddress  begin.", (ushort)LogLevel.COMMUNICATION);
                int ret;
                try
                {
                    List<MAddressData> list = new List<MAddressData>();
                    // 100 name slots of 50 bytes (5000 bytes) and 100 IP slots of 20 bytes (2000
                    // bytes), packed back to back.
                    byte[] nameBuffer = new byte[HDVC_IP_NAME_MAX_SIZE * HDVC_IP_ADDRESS_MAX_COUNT];
                    byte[] ipBuffer = new byte[HDVC_IP_ADDRESS_MAX_SIZE * HDVC_IP_ADDRESS_MAX_COUNT];

                    fixed (Byte* nameArrayPtr = nameBuffer, ipArrayPtr = ipBuffer)
                    {
                        ret = this.HdvcLib.HdvcCmdGetAddress((SByte*)nameArrayPtr, (SByte*)ipArrayPtr);

                        if (ret == 0)
                        {

                            CommonHelper.RecLog("HdvcCmdGetAddress namePtrArray length:" + nameBuffer.Length, (ushort)LogLevel.COMMUNICATION);
                            CommonHelper.RecLog("HdvcCmdGetAddress ipPtrArray length:" + ipBuffer.Length, (ushort)LogLevel.COMMUNICATION);
                            // Entry i takes name bytes i*50 to i*50+49 and IP bytes i*20 to
                            // i*20+19. For example, entry 2 takes name bytes 100 to 149 and IP
                            // bytes 40 to 59.
                            for (int i = 0; i < HDVC_IP_ADDRESS_MAX_COUNT; i++)
                            {
                                byte[] tempNameArray = new byte[HDVC_IP_NAME_MAX_SIZE];
                                byte[] tempIpArray = new byte[HDVC_IP_ADDRESS_MAX_SIZE];
                                for (int j = 0; j < HDVC_IP_NAME_MAX_SIZE; j++)
                                {
                                    tempNameArray[j] = nameBuffer[i * HDVC_IP_NAME_MAX_SIZE + j];
                                }
                                for (int j = 0; j < HDVC_IP_ADDRESS_MAX_SIZE; j++)
                                {
                                    tempIpArray[j] = ipBuffer[i * HDVC_IP_ADDRESS_MAX_SIZE + j];
                                }
                                string nameString = System.Text.Encoding.UTF8.GetString(tempNameArray);
                                int nameIndex = nameString.IndexOf('\0');
                                if (nameIndex >= 0)
                                {
                                    nameString = nameString.Substring(0, nameIndex);
                                }
                                string ipString = System.Text.Encoding.UTF8.GetString(tempIpArray);
                                int ipIndex = ipString.IndexOf('\0');
                                if (ipIndex >= 0)
                                {
                                    ipString = ipString.Substring(0, ipIndex);
                                }
                                MAddressData address = new MAddressData(nameString, ipString);
                                list.Add(address);
                            }
                            CommonHelper.RecLog("GetAddress  end.", (ushort)LogLevel.COMMUNICATION);
                            return list;
                        }
                        else
                        {
                            CommonHelper.RecLog("HdvcCmdGetAddress is Failed:" + ret.ToString(), (ushort)LogLevel.ERROR);
                            return null;
                        }

                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("HdvcCmdGetAddress is failed:" + ex.Message, (ushort)LogLevel.ERROR);
                    return null;
                }
            }
        }

        /// <summary>
        /// The last address list passed to SetInviteMember. GetHdvcConfInfo polls exactly these
        /// addresses.
        /// </summary>
        string[] invitedIpAddresses;
        /// <summary>
        /// Polls GetConfInfo for each invited address and pairs the "1" or "0" result text with the
        /// address. It returns null when nothing has been invited. Empty entries are polled as well
        /// and report "0".
        /// </summary>
        public List<MAddressState> GetHdvcConfInfo()
        {
            List<MAddressState> list = new List<MAddressState>();

            if (invitedIpAddresses == null || invitedIpAddresses.Length == 0)
            {
                CommonHelper.RecLog("GetHdvcConfInfo hdvcIpAddress is null.", (ushort)LogLevel.INFORMATION);
                return null;
            }
            for (int i = 0; i < invitedIpAddresses.Length; i++)
            {
                int retState = GetConfInfo(invitedIpAddresses[i]);
                MAddressState addressState = new MAddressState(retState.ToString(), invitedIpAddresses[i]);

                list.Add(addressState);
            }
            return list;
        }
        /// <summary>
        /// Packs the non-empty addresses as ASCII into 20-byte slots of a 400-byte block (room for
        /// 20 addresses) and sends the block. It returns the library code, or -99 when not ready or
        /// on an exception.
        /// </summary>
        public unsafe int SetInviteMember(string[] ipAddress)
        {
            CommonHelper.RecLog("SetInviteMember start.", (ushort)LogLevel.COMMUNICATION);
            try
            {
                // The list is stored before the ready check, so GetHdvcConfInfo polls it even when
                // the invite is refused.
                this.invitedIpAddresses = ipAddress;
                lock (HdvcLibLock)
                {
                    if (HdvcIsInitialized != 1)
                    {
                        CommonHelper.RecLog("SetInviteMember is NOT_INITIALIZED.", (ushort)LogLevel.COMMUNICATION);
                        return -99;
                    }
                    byte[] inviteBlock = new byte[400];
                    List<byte[]> list = new List<byte[]>();
                    for (int i = 0; i < ipAddress.Length; i++)
                    {
                        // Empty or null entries are skipped, so later addresses move up. For
                        // inputs A, empty, B, A goes into bytes 0 to 19 and B into bytes 20 to 39.
                        if (!string.IsNullOrEmpty(ipAddress[i]))
                        {
                            byte[] ipSlot = new byte[HDVC_IP_ADDRESS_MAX_SIZE];
                            byte[] strBytes = new ASCIIEncoding().GetBytes(ipAddress[i]);
                            // An address of exactly 20 characters fills its slot with no
                            // terminating zero. A longer one overruns ipSlot and throws, and the
                            // method returns -99.
                            for (int j = 0; j < strBytes.Length; j++)
                            {
                                ipSlot[j] = strBytes[j];
                            }
                            list.Add(ipSlot);
                        }
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        // More than 20 addresses would copy past the 400-byte block and throw,
                        // which also returns -99.
                        list[i].CopyTo(inviteBlock, i * HDVC_IP_ADDRESS_MAX_SIZE);
                    }
                    fixed (Byte* ipArrayPtr = inviteBlock)
                    {
                        int retState = this.HdvcLib.HdvcCmdSetInviteMember((SByte*)ipArrayPtr);
                        CommonHelper.RecLog("SetInviteMember of the results. ret:" + retState, (ushort)LogLevel.COMMUNICATION);
                        if (retState != 0)
                        {
                            CommonHelper.RecLog("HdvcCmdSetInviteMember is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                        }
                        return retState;
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("HdvcCmdSetInviteMember is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return -99;
            }
        }
        /// <summary>
        /// Asks the conference unit to drop its members. It returns the library code, or -99 when
        /// not ready or on an exception.
        /// </summary>
        public int SetDropMember()
        {

            CommonHelper.RecLog("SetDropMember start.", (ushort)LogLevel.COMMUNICATION);
            try
            {
                lock (HdvcLibLock)
                {
                    if (HdvcIsInitialized != 1)
                    {
                        CommonHelper.RecLog("SetDropMember is NOT_INITIALIZED.", (ushort)LogLevel.COMMUNICATION);
                        return -99;
                    }
                    int retState = this.HdvcLib.HdvcCmdSetDropMember();
                    CommonHelper.RecLog("SetDropMember of the results. ret:" + retState, (ushort)LogLevel.COMMUNICATION);
                    if (retState != 0)
                    {
                        CommonHelper.RecLog("HdvcCmdSetDropMember is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("HdvcCmdSetDropMember is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return -99;
            }
        }

        /// <summary>
        /// Sends the enum member's name as an ANSI string to the conference unit. It returns the
        /// library code, or -99 when not ready or on an exception.
        /// </summary>
        public unsafe int SetRemoteControllerEmulation(HdvcModeEnum mode)
        {
            CommonHelper.RecLog("SetRemoteControllerEmulation start. mode:" + mode.ToString(), (ushort)LogLevel.COMMUNICATION);
            try
            {
                lock (HdvcLibLock)
                {
                    if (HdvcIsInitialized != 1)
                    {
                        CommonHelper.RecLog("SetRemoteControllerEmulation is NOT_INITIALIZED.", (ushort)LogLevel.COMMUNICATION);
                        return -99;
                    }
                    // mode.ToString() gives the member name as text, so renaming an HdvcModeEnum
                    // member changes the string the unit receives.
                    IntPtr modePtr = Marshal.StringToHGlobalAnsi(mode.ToString());
                    int retState = this.HdvcLib.HdvcCmdSetRemoteControllerEmulation((SByte*)modePtr.ToPointer());
                    CommonHelper.RecLog("SetRemoteControllerEmulation of the results. ret:" + retState, (ushort)LogLevel.COMMUNICATION);
                    if (retState != 0)
                    {
                        CommonHelper.RecLog("HdvcCmdSetRemoteControllerEmulation is Failed:" + retState.ToString(), (ushort)LogLevel.ERROR);
                    }
                    return retState;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("HdvcCmdSetRemoteControllerEmulation is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return -99;
            }
        }

        #endregion
    }
}

/*
 * Wraps one tracking camera: a native auto-tracking library handles tracking, image adjustment,
 * presets and SD recording, while a PTZ service object and an optional sub-camera handle
 * click-to-move and calibration. A constructor loads the setting, then InitCamera opens the
 * library under trackingLibLock and sets IsInitialized (0 not ready, 2 busy, 1 ready). Most
 * library methods take the same lock and do nothing unless IsInitialized is 1. UpdateCameraStatus
 * builds a fresh CameraStatus, swaps it in and reports whether anything changed. The
 * Create*CommandData methods and getSubImage pack binary messages: a 32-byte zero-padded command
 * name, a four-digit ID, fixed-width fields and then image bytes. The static LastPan, LastTilt,
 * TempPan and TempTilt are shared by every instance: click methods write the Temp pair, and
 * updateLastPanLastTilt copies it into the Last pair that the next click starts from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Common.Model.Response.CameraControl;
using TrackingControl.Common.Model.Struct;
using TrackingControl.Common.Helper;
using TrackingControl.Service;
using CACSDK;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Drawing;
using log4net;
using System.Reflection;
using System.Windows;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl
{
    /// <summary>
    /// Camera
    /// </summary>
    public partial class Camera : TrackingControl.Device.Device
    {
        #region Public Methods

        private const string CAMERA_AW_HE_130 = "AW-HE130";
        private const string CAMERA_AW_HR_140 = "AW-HR140";
        private const string CAMERA_AW_UE_150 = "AW-UE150";
        private const string CAMERA_AW_UE_155 = "AW-UE155";
        private const string CAMERA_AW_UE_100 = "AW-UE100";
        private const string CAMERA_AW_HE_40 = "AW-HE40";
        private const string CAMERA_AW_HE_42 = "AW-HE42";
        private const string CAMERA_AW_HE_65 = "AW-HE65";
        private const string CAMERA_AW_HE_68 = "AW-HE68";
        private const string CAMERA_AW_HE_70 = "AW-HE70";
        private const string CAMERA_AW_HE_75 = "AW-HE75";
        private const string CAMERA_AW_UE_70 = "AW-UE70";
        private const string CAMERA_AW_UE_4 = "AW-UE4";
        private const string CAMERA_AG_UCK_20 = "AG-UCK20";
        private const string CAMERA_AG_MDC_20 = "AG-MDC20";
        private const string CAMERA_AG_UMR_20 = "AG-UMR20";
        private const string CAMERA_AG_MDR_25 = "AG-MDR25";

        /// <summary>
        /// Native wrapper for this camera. InitCamera replaces it with a new instance after a
        /// failed Init, and finalizeTrackingLib sets it to null, so every use must hold
        /// trackingLibLock and check IsInitialized first.
        /// </summary>
        public CAutoTrackingLib_Wrapper TrackingLib;           // Library for Operating Camera

        /// <summary>
        /// Set true when UpdateFaceRecognitionData reads a target from the library, and false
        /// whenever a new target is sent successfully. It is therefore true only between a
        /// successful read and the next successful target change.
        /// </summary>
        public bool EnabledFaceRecognition;                             // Enabled Face Recognition Mode
        /// <summary>
        /// GetImageAdjustCmdFeasibility fills this with capability flags, allowed value lists and
        /// current values. UpdateCameraStatus refreshes the values on each poll, and the Set*
        /// stepping methods read the current value and its list from here.
        /// </summary>
        public CameraImageAdjust retImageAdjust;                        // Obtain image adjustment feasibility for camera

        // Unique operation in IBC2017
        public static uint LastPan;                                     // Last Pan of CamID
        /// <summary>
        /// Static, so one pan/tilt pair serves all Camera instances at once. The click and
        /// two-click methods pass LastPan/LastTilt as the starting position for their move
        /// computation.
        /// </summary>
        public static uint LastTilt;                                    // Last Tilt of CamID
        /// <summary>
        /// Each successful click writes the decimal form of its hex result here. It becomes the
        /// starting point for the next click only after updateLastPanLastTilt copies it over.
        /// </summary>
        public static uint TempPan;                                     // Temp Pan of CamID
        public static uint TempTilt;                                    // Temp Tilt of CamID
        /// <summary>
        /// Static zoom value passed to the PTZ-view click computations; like the pan/tilt pairs,
        /// all instances share it.
        /// </summary>
        public static uint zoomValue;                                   // Zoom value of CamID
        /// <summary>
        /// Set by initPTZCamera. While it is false, PtzClick, SubClick, PtzTwoClick and
        /// SetPresetToHome return -1 without touching PtzCamera.
        /// </summary>
        private Boolean IsConnectionWithPTZCamera;                      // Flag indicate connection status
        // Flag indicate this camera is now in calibration status
        public bool IsCalibration;

        /// <summary>
        /// Created by initSUBCamera, and only after the PTZ connection succeeds for the camera type
        /// with a sub address. getSubImage treats null as no image. A failed sub-camera start still
        /// leaves the new object assigned here.
        /// </summary>
        public SUBCamera SubCamera;

        // Init by checking is the drivers supports to use preset name
        public bool IsSupportPresetName;

        // Init by checking is the drivers supports to use preset thumbnail
        public bool IsSupportPresetThumbnail;

        #endregion       // Public Methods

        #region Private Fields

        /// <summary>
        /// Capacity of imageBuffer. imageBufferLength says how many of these bytes the last image
        /// used, and CreateImageCommandData copies exactly that many.
        /// </summary>
        private const uint MAX_IMAGE_BUF_SIZE = 512000;
        /// <summary>
        /// Name buffer capacity for GetPresetNameAndThumbnail. It is passed by reference so the
        /// library can report the used length back.
        /// </summary>
        private const uint MAX_PRESET_NAME_BUF_SIZE = 16;
        /// <summary>
        /// Attempt count for the retrying getters and setSdRecMode. Each failed attempt sleeps
        /// MAX_WAIT_TIME, including the last one, so one call can hold trackingLibLock for about 3
        /// × 2 ms of sleep plus library time.
        /// </summary>
        private const uint MAX_WAIT_TIMES = 3;
        private const int CAM_CTRL_PARA_GAIN_MAX = 129;
        private const int CAM_CTRL_PARA_WB_MAX = 7;
        private const int CAM_CTRL_PARA_SHUTTER_MAX = 41;
        private const int CAM_CTRL_PARA_NDFILTER_MAX = 6;
        private const int CAM_CTRL_PARA_BUF_SIZE = 128;
        /// <summary>
        /// Capacity of faceRecImageBuffer, handed to GetFaceRecognitionTarget as the in/out length.
        /// </summary>
        private const int MAX_FACE_RECOGNITION_BUF_SIZE = 102400;
        /// <summary>
        /// Length of faceRecTargetName. The whole array goes into the face notification, so the
        /// name segment there is always 512 bytes, zero-padded after the text.
        /// </summary>
        private const int MAX_TARGET_NAME_SIZE = 512;
        private const int MAX_PRESET_MAX_COUNT = 50;
        /// <summary>
        /// Used twice: as the length of the preset state buffer (100 entries), and in InitCamera's
        /// no-tracking path as the value given to SetCameraMaxZoomRatio.
        /// </summary>
        private const int MAX_PRESET_MAX_STATE_COUNT = 100;
        /// <summary>
        /// Bit positions 0 through 17 give 18 values, which covers the highest capability bit
        /// GetImageAdjustCmdFeasibility tests (131072 = 1 &lt;&lt; 17).
        /// </summary>
        private const int MAX_CAMERA_CAPABILITY_COUNT = 18;
        /// <summary>
        /// 16 and 17 are the bit positions of the zoom capability masks 65536 (1 &lt;&lt; 16) and
        /// 131072 (1 &lt;&lt; 17) tested in GetImageAdjustCmdFeasibility.
        /// </summary>
        private const int ZOOM_POS_INDEX = 16;
        private const int ZOOM_SPEED_INDEX = 17;

        /// <summary>
        /// Holds the latest encoded camera image. It is allocated once per instance at full
        /// capacity and reused.
        /// </summary>
        private byte[] imageBuffer;
        private uint imageBufferLength;
        /// <summary>
        /// Starts at ushort.MaxValue so that, until a real size is stored, the range checks in
        /// SetTrackingTargetPos and SetControlCenterPos accept any coordinate up to 65534.
        /// </summary>
        private ushort imageWidth;
        private ushort imageHeight;
        private double zoom;
        /// <summary>
        /// GetPattern, GetTrackingArea, GetFaceArea and GetUpperBodyArea serialize these four
        /// rectangles into the image notification. New instances start them as default SQUAREDATA
        /// values.
        /// </summary>
        private SQUAREDATA patternArea;
        private SQUAREDATA trackingArea;
        private SQUAREDATA faceDetectionArea;
        private SQUAREDATA upperBodyDetectionArea;
        private double focus;
        /// <summary>
        /// Last focus mode seen by UpdateCameraStatus. Reads below zero count as failures, so
        /// int.MinValue can never match a real mode, and the first successful read always counts as
        /// a change.
        /// </summary>
        private int lastFocusMode;
        private double iris;
        /// <summary>
        /// Same sentinel role as lastFocusMode, for the iris mode.
        /// </summary>
        private int lastIrisMode;
        private byte[] faceRecImageBuffer;
        /// <summary>
        /// Byte count of the last face image read. Zero means no image and makes
        /// UpdateFaceRecognitionData wipe the target name.
        /// </summary>
        private int faceRecBufferLength;
        private byte[] faceRecTargetName;
        /// <summary>
        /// Carries the update flag and id set by UpdatePresetImage; the next UpdateCameraStatus
        /// consumes the flag.
        /// </summary>
        private CameraPresetImage recordList;
        /// <summary>
        /// Last position clicked on the sub view, stored by a successful SubClick so getSubImage
        /// can put it in each SubImage message.
        /// </summary>
        private double subClickX;
        private double subClickY;
        private int initError;
        /// <summary>
        /// Copy of the SD recording state from the latest status poll.
        /// </summary>
        private int retsdState;
        /// <summary>
        /// Serializes every call into TrackingLib. A C# lock is re-entrant on the same thread, and
        /// the nested calls rely on that: InitCamera, GetImageAdjustCmdFeasibility and
        /// UpdateCameraStatus call other locked methods while already holding it.
        /// </summary>
        private object trackingLibLock = new object();
        /// <summary>
        /// Pause between retry attempts in the retrying getters. It is taken while the lock is
        /// held, so other threads wait through it.
        /// </summary>
        private TimeSpan MAX_WAIT_TIME = TimeSpan.FromMilliseconds(2);

        #endregion      // Private Fields

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private log4net.ILog _logger =    log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Builds an uninitialized camera with the placeholder ID 65535 and a fresh setting. It
        /// never touches the database or the library, and IsInitialized stays 0 until InitCamera
        /// succeeds.
        /// </summary>
        public Camera()
        {
            ID = 65535;
            Setting = new CameraSetting();
            TrackingLib = new CAutoTrackingLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = ushort.MaxValue;
            imageHeight = ushort.MaxValue;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = default(double);
            // int.MinValue guarantees that the first mode read in UpdateCameraStatus differs from
            // it and is reported as a change.
            lastFocusMode = int.MinValue;
            iris = default(double);
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();

            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];

            initError = 0;

            IsInitialized = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">カメラID</param>
        public Camera(ushort id)
        {
            // Loads the stored setting for this ID. The library is not contacted here, so
            // InitCamera must follow before any library method does work.
            ID = id;
            Setting = TrackingControl.Database.Dal.Camera.CameraDal.GetCameraSetting(id);

            // get target speed from password protected camera's
            if (Setting.TargetSpeed == int.MaxValue)
            {
                // int.MaxValue marks a missing target speed. Every camera sharing this IP address
                // is searched in the returned order, this one included, and the first real speed
                // is copied. Example: IDs 3 and 5 share an address, 3 holds int.MaxValue and 5
                // holds 20, so Setting.TargetSpeed becomes 20. If none has a value, it stays
                // int.MaxValue.
                ushort[] resultCameraId = TrackingControl.Database.Dal.Camera.CameraDal.GetAllCameraIdByIpAddress(Setting.IpAddress);

                if (resultCameraId != null && resultCameraId.Length > 0)
                {
                    for (int n = 0; n < resultCameraId.Length; n++)
                    {

                        CameraSetting cameSetting = TrackingControl.Database.Dal.Camera.CameraDal.GetCameraSetting(resultCameraId[n]);
                        if (cameSetting.TargetSpeed != int.MaxValue)
                        {
                            Setting.TargetSpeed = cameSetting.TargetSpeed;
                            break;
                        }

                    }
                }
            }

            // Same buffer and state setup as the default constructor; IsInitialized stays 0.
            TrackingLib = new CAutoTrackingLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = ushort.MaxValue;
            imageHeight = ushort.MaxValue;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = default(double);
            lastFocusMode = int.MinValue;
            iris = default(double);
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();

            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];

            initError = 0;

            IsInitialized = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cmd">ターゲットカメラの設定</param>
        public Camera(RequestCalibrationBtnClick cmd)
        {
            // Calibration constructor: takes a temporary setting built from the request instead of
            // reading the database.
            ID = cmd.id;
            Setting = TrackingControl.Device.Device.GetTempCameraSetting(cmd);
            TrackingLib = new CAutoTrackingLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            imageBufferLength = 0;
            imageWidth = ushort.MaxValue;
            imageHeight = ushort.MaxValue;
            zoom = 0;
            patternArea = new SQUAREDATA();
            trackingArea = new SQUAREDATA();
            faceDetectionArea = new SQUAREDATA();
            upperBodyDetectionArea = new SQUAREDATA();
            focus = default(double);
            lastFocusMode = int.MinValue;
            iris = default(double);
            lastIrisMode = int.MinValue;
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();

            EnabledFaceRecognition = false;
            faceRecImageBuffer = new byte[MAX_FACE_RECOGNITION_BUF_SIZE];
            faceRecBufferLength = 0;
            faceRecTargetName = new byte[MAX_TARGET_NAME_SIZE];

            initError = 0;

            IsInitialized = 0;

            // if calibration camera is already connected, setup the camera setting (no calibration)
            if (CheckCamera() == true)
            {
                InitCamera();
            }
            // else, do initCamera when running the calibration (with calibration).
        }

        /// <summary>
        /// Connects the library and loads the camera state. IsInitialized is 2 for the whole run,
        /// so readers outside the lock see the camera as busy. It becomes 1 before the capability
        /// and status reads, because those return early otherwise. initPTZCamera's 0 or 1 then
        /// overwrites it, so a PTZ connection that fails three times leaves the library methods
        /// refusing. Every nested call re-enters trackingLibLock on this thread.
        /// </summary>
        public override unsafe void InitCamera()
        {
            IsInitialized = 2;
            lock (trackingLibLock)
            {
                if (TrackingLib != null)
                {
                    CommonHelper.RecLog("Camera ID:" + ID + " Initializing...", (ushort)LogLevel.INFORMATION);

                    int ret;

                    IntPtr ip, login, password;
                    try
                    {
                        //Camera Init
                        ip = Marshal.StringToHGlobalAnsi(Setting.IpAddress);
                        login = Marshal.StringToHGlobalAnsi(Setting.Login);
                        password = Marshal.StringToHGlobalAnsi(Setting.Password);

                        if (WebSocketProcess.softwareType)
                        {
                            // With tracking enabled, the library also gets the max zoom and the
                            // mounting geometry; otherwise only the connection data is passed. The
                            // strings go in as ANSI copies in unmanaged memory and are freed once
                            // the call returns.
                            ret = TrackingLib.Init((sbyte*)(void*)ip, Setting.PortNo, (sbyte*)(void*)login, (sbyte*)(void*)password, (short)Setting.MaxZoom, (short)Setting.PositionHeight, (short)Setting.PositionDistance, Setting.PositionAngle);
                        }
                        else {
                            ret = TrackingLib.InitWithNoTracking((sbyte*)(void*)ip, Setting.PortNo, (sbyte*)(void*)login, (sbyte*)(void*)password);
                        }
                        Marshal.FreeHGlobal(ip);
                        Marshal.FreeHGlobal(login);
                        Marshal.FreeHGlobal(password);
                    }
                    catch (System.Exception e)
                    {
                        CommonHelper.RecLog(e.Message, (ushort)LogLevel.ERROR);
                        // An exception from marshalling or from Init becomes ERR_ERROR, so it
                        // takes the same failure path as a bad return code.
                        ret = (int)ERR_CODE.ERR_ERROR; //-99;
                    }

                    // If Init fails, the library is disposed and a fresh wrapper is created. This
                    // means TrackingLib is never left null, and a later InitCamera can retry.
                    // IsInitialized ends at 0, as finalizeTrackingLib leaves it.
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("Init is Failed:" + ret, (ushort)LogLevel.ERROR);

                        finalizeTrackingLib();
                        TrackingLib = new CAutoTrackingLib_Wrapper();
                        return;
                    }

                    if (WebSocketProcess.softwareType == true)
                    {
                        // At start-up the template level is not pushed (false), but the face
                        // recognition target is (true), together with every other tracking
                        // setting.
                        updateTrackingLibSetting(false, true);
                    }
                    else
                    {
                        // Without tracking, only the max zoom ratio is set, and with the fixed
                        // value 100 rather than Setting.MaxZoom. A failure here is logged, and
                        // initialization still continues.
                        ret = TrackingLib.SetCameraMaxZoomRatio((short)MAX_PRESET_MAX_STATE_COUNT);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetCameraMaxZoomRatio is Failed:" + ret, (ushort)LogLevel.ERROR);

                        }

                    }

                    // Must come before the next two calls: GetImageAdjustCmdFeasibility and
                    // UpdateCameraStatus do nothing unless IsInitialized is 1.
                    IsInitialized = 1;
                    GetImageAdjustCmdFeasibility(ID);

                    // Fills Status once so it holds real values from the start. The returned
                    // change code is not used here.
                    UpdateCameraStatus();

                    CommonHelper.RecLog("Camera ID:" + ID + " Initialized!", (ushort)LogLevel.INFORMATION);

                    // Init for the PTZ camera connection and the sub-camera connection.
                    IsInitialized = initPTZCamera(ID, Setting.IpAddress, Setting.Login, Setting.Password);

                    // Depends on initPTZCamera's result. With 0, GetPresetState returns null, and
                    // both support flags keep their previous values (false on a new instance).
                    PresetState statusPreset = this.GetPresetState();
                    if(statusPreset != null)
                    {
                        // The library reports the flags as sbytes; any nonzero value becomes true.
                        IsSupportPresetName = Convert.ToBoolean(statusPreset.is_support_preset_name);
                        IsSupportPresetThumbnail = Convert.ToBoolean(statusPreset.is_support_preset_thumbnail);
                    }
                }
                else
                {
                    // With no wrapper (for example after finalizeTrackingLib), nothing can be
                    // initialized.
                    IsInitialized = 0;
                }
            }
        }

        #endregion Constructor

        #region Unique operation to Camera class after IBC2017

        /// <summary>
        /// This function is used to init the PTZ camera
        /// @cameraId: the camera id to create
        /// @ipAddress: the ipaddress 
        /// @authUser: the login authentication
        /// @authPassword: the password authentication
        /// </summary>
        public ushort initPTZCamera(ushort cameraId, string ipAddress, string authUser, string authPassword)
        {
            // Makes up to three attempts, each with a freshly built PTZCamera, so no state from a
            // failed attempt carries over; the first successful initConnection stops the loop.
            // After three failures, PtzCamera is the last object built. Returns 1 when connected
            // and 0 otherwise, and InitCamera stores that value in IsInitialized.
            ushort resultInit = 0;
            for (int i = 0; i < 3; i++)
            {
                PtzCamera = new PTZCamera(cameraId, Program.rootPath);
                PtzCamera.SetIpAddressOfPTZCamera(ipAddress);
                PtzCamera.SetPortNumOfPTZCamera(Setting.PortNo.ToString());
                PtzCamera.setBasicAuthentication(authUser, authPassword);
                // Access the camera at once to check the connection of the camera
                if (PTZCameraService.sharedInstance().initConnection(this.PtzCamera, this))
                {
                    resultInit = 1;
                    break;
                }
            }

            if (resultInit == 1) //Connected.
            {
                // Init the connection of the SUB-Camera
                if (Convert.ToInt32(Setting.CameraType) == (int)CameraType.AW_HE130 && Setting.SubIpAddress != null)
                {
                    // A sub-camera is started only for the camera type compared above, and only
                    // when a sub address is set. Its result does not affect the return value.
                    initSUBCamera(Setting.SubIpAddress, Setting.SubLogin, Setting.SubPassword);
                }

                // This flag gates the click methods and SetPresetToHome.
                IsConnectionWithPTZCamera = true;

            }
            else
            {
                IsConnectionWithPTZCamera = false;
            }
            return resultInit;
        }

        /// <summary>
        /// Init the sub the camera
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="authUser"></param>
        /// <param name="authPassword"></param>
        /// <returns></returns>
        public ushort initSUBCamera(string ipAddress, string authUser, string authPassword)
        {
            // Returns 1 once the address, port, credentials and service start all succeed; any
            // exception is swallowed and gives 0. The new SUBCamera stays in SubCamera either way
            // and replaces any earlier one.
            ushort resultInit = 0;
            SubCamera = new SUBCamera();
            try
            {
                SubCamera.SetIpAddressOfSubCamera(ipAddress);
                SubCamera.SetPortNumOfSubCamera(Setting.SubPortNo.ToString());
                SubCamera.SetBasicAuthentication(authUser, authPassword);
                SubCamera.SUBStartService();
                resultInit = 1;
            }
            catch
            {
            }
            return resultInit;
        }

        /// <summary>
        /// Click on the PTZ camera view and move the camera to that point
        /// </summary>
        public int PtzClick(uint position_x, uint position_y, uint view_x, uint view_y)
        {
            // Returns -1 without any call while there is no PTZ connection.
            if (IsConnectionWithPTZCamera)
            {
                string[] retArray = new string[2];
                // The view size is stored before the move is computed, and zoom and pan/tilt are
                // read fresh through the service, so the computation uses current values.
                PtzCamera.SetViewSizeOfPTZCamera(view_x, view_y);
                PTZCameraService.sharedInstance().getZoomValue(PtzCamera);
                PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);

                // The target pan/tilt is computed from the shared LastPan/LastTilt, the click
                // point and zoomValue. On success, retArray holds the new pan in [0] and tilt in
                // [1], as hex strings.
                if (PtzCamera.ClickPTZCamera(LastPan, LastTilt, position_x, position_y, zoomValue, ref retArray) == 0)
                {
                    cmnParsingRawData parser = new cmnParsingRawData();
                    // The decimal copies go only to TempPan/TempTilt. LastPan/LastTilt change only
                    // when updateLastPanLastTilt runs, so a second click before that still starts
                    // from the old position.
                    TempPan = parser.hexToDec(retArray[0]);
                    TempTilt = parser.hexToDec(retArray[1]);

                    // The hex strings themselves are sent to the camera.
                    PTZCameraService.sharedInstance().setPanTiltPosition(PtzCamera, retArray[0], retArray[1]);
                    return (int)ERR_CODE.ERR_OK;
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Click on the sub camera view and move the PTZ camera to that point
        /// </summary>
        public int SubClick(double position_x, double position_y, uint view_x, uint view_y)
        {
            // Same flow as PtzClick, but for a click on the sub view: zoom is neither read nor
            // passed, and the coordinates are doubles.
            if (IsConnectionWithPTZCamera)
            {
                string[] retArray = new string[2];
                PtzCamera.SetViewSizeOfSubCamera(view_x, view_y);
                PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);

                if (PtzCamera.ClickSubCamera(LastPan, LastTilt, position_x, position_y, ref retArray) == 0)
                {
                    // Stored only on success, so getSubImage keeps reporting the previous click
                    // after a failed one.
                    subClickX = position_x;
                    subClickY = position_y;

                    cmnParsingRawData parser = new cmnParsingRawData();
                    TempPan = parser.hexToDec(retArray[0]);
                    TempTilt = parser.hexToDec(retArray[1]);

                    PTZCameraService.sharedInstance().setPanTiltPosition(PtzCamera, retArray[0], retArray[1]);
                    return (int)ERR_CODE.ERR_OK;
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Select an area with two points and move/zoom the PTZ camera to it
        /// </summary>
        public int PtzTwoClick(double position_x, double position_y, double position2_x, double position2_y, uint view_x, uint view_y, string canvasID, ref double newZoom)
        {
            // Drag-select variant: the two corner points define an area, and the computation
            // returns both a target pan/tilt and a new zoom ratio in newZoom.
            if (IsConnectionWithPTZCamera)
            {
                uint ret = 0;
                string[] retArray = new string[2];
                // The canvas ID decides which view the points belong to. The two sub-canvas IDs
                // listed choose the sub view; any other ID is treated as the PTZ view.
                bool isSubCanvas = canvasID.Equals("tracking_control_area_sub") || canvasID.Equals("tracking_control_area_sub_image_canvas");

                if (isSubCanvas)
                {
                    PtzCamera.SetViewSizeOfSubCamera(view_x, view_y);
                }
                else
                {
                    PtzCamera.SetViewSizeOfPTZCamera(view_x, view_y);
                }

                PTZCameraService.sharedInstance().getZoomValue(PtzCamera);
                PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);

                if (isSubCanvas)
                {
                    // The sub-view computation does not take the current zoomValue, unlike the
                    // PTZ-view one.
                    ret = PtzCamera.ClickSubCameraTwoPoints(LastPan, LastTilt, position_x, position_y, position2_x, position2_y, ref newZoom, ref retArray);
                }
                else
                {
                    ret = PtzCamera.ClickPTZCameraTwoPoints(LastPan, LastTilt, position_x, position_y, position2_x, position2_y, zoomValue, ref newZoom, ref retArray);
                }

                if (ret == 0)
                {
                    // Zoom is applied first, then pan/tilt. newZoom keeps its new value even when
                    // the pan/tilt step below returns -1.
                    PTZCameraService.sharedInstance().setZoomByRatioConnection(PtzCamera, newZoom);
                    cmnParsingRawData parser = new cmnParsingRawData();
                    // A null or empty result array returns -1 after the zoom has already been
                    // sent.
                    if (retArray != null && retArray.Length > 0)
                    {
                        TempPan = parser.hexToDec(retArray[0]);
                        TempTilt = parser.hexToDec(retArray[1]);

                        PTZCameraService.sharedInstance().setPanTiltPosition(PtzCamera, retArray[0], retArray[1]);
                        return (int)ERR_CODE.ERR_OK;
                    }
                    return -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Start calibration
        /// </summary>
        /// <returns></returns>
        public int CalibrationBtnClick(uint PtzViewX, uint PtzViewY, uint SubViewX, uint SubViewY)
        {
            // Stores both view sizes for the coming calibration clicks and starts a fresh marker
            // table, discarding any earlier confirmations.
            PtzCamera.SetViewSizeOfPTZCamera(PtzViewX, PtzViewY);
            PtzCamera.SetViewSizeOfSubCamera(SubViewX, SubViewY);

            marketsData = new CalibrationMarketsData();
            // The 25 slots form a 5 × 5 grid indexed row * 5 + column. Calibration buttons use
            // 1-based numbers, so button n lives in slot n - 1.
            marketsData.marketsData = new MarketPointData[25];
            for (int i = 0; i < 25; i++)
            {
                // The fields are set on the array elements in place, which works because
                // MarketPointData is a value type. The string "-1" marks a position that is not
                // set yet.
                marketsData.marketsData[i].isConfirm = false;
                marketsData.marketsData[i].panValue = "-1";
                marketsData.marketsData[i].tiltValue = "-1";
            }

            return (int)ERR_CODE.ERR_OK;
        }

        /// <summary>
        /// Sub camera click for calibration
        /// </summary>
        /// <param name="btnNum"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int CalibrationSubClick(uint btnNum, uint x, uint y)
        {
            // Moves the camera for one calibration button and always reports ERR_OK, whatever the
            // move did.
            ClickGeneralButton(btnNum, x, y);
            return (int)ERR_CODE.ERR_OK;
        }

        /// <summary>
        /// Call when click confirm button during the calibration
        /// </summary>
        /// <param name="btnNum"></param>
        /// <returns></returns>
        public int CalibrationSubConfirm(ushort btnNum)
        {

            //This will update the lastpan and lasttilt value.
            PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);
            // Records the current LastPan/LastTilt for the given button and marks its slot
            // confirmed. ClickGeneralButton then reuses this stored position instead of computing
            // a new one from the click.
            cmnParsingRawData parser = new cmnParsingRawData();

            // Only buttons 7, 8, 9, 12, 13, 14, 17, 18 and 19 are handled. They map to slots 6–8,
            // 11–13 and 16–18, the inner 3 × 3 of the 5 × 5 grid. Any other number changes nothing
            // and still returns ERR_OK.
            if (btnNum == 7)
            {
                marketsData.marketsData[6].isConfirm = true;
                // hexToAngle turns the raw pan value into an angle, and angleToString formats it,
                // so confirmed slots hold angle text.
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

            return (int)ERR_CODE.ERR_OK;
        }

        public int CalibrationSubCancel()
        {
            // Calls Remove(0) on the shared CommonData.CameraArray and always reports ERR_OK.
            CommonData.CameraArray.Remove(0);
            return (int)ERR_CODE.ERR_OK;
        }

        public int CalibrationSubUpdate()
        {
            // Only flags the calibration as running; CalibrationOK clears the flag after a
            // successful calculation.
            IsCalibration = true;
            return (int)ERR_CODE.ERR_OK;
        }

        public int CalibrationOK(ushort cameraId)
        {
            // The target camera ID is set before the calculation runs over the marker table. A
            // null result returns -1 and leaves IsCalibration true.
            PtzCamera.setNormalCameraId(cameraId);
            if (PtzCamera.CaculateForGeneralCalibration(marketsData) != null)
            {
                IsCalibration = false;
                return (int)ERR_CODE.ERR_OK;
            }
            else
            {
                return -1;
            }

        }

        public static void updateLastPanLastTilt()
        {
            // Commits the last click result as the new starting point. All four fields are static,
            // so this affects every camera instance.
            LastPan = Camera.TempPan;
            LastTilt = Camera.TempTilt;
        }

        public byte[] BitmapImageToByteArray(BitmapImage bmp)
        {
            // Reads the bitmap's source stream from position 0 to its end. Returns null when the
            // bitmap has no stream, the stream is empty, or anything throws. Disposing the
            // BinaryReader also closes the stream, so it cannot be read again afterwards.
            byte[] bytes = null;
            try
            {
                Stream stream = bmp.StreamSource;
                if (stream != null && stream.Length > 0)
                {
                    stream.Position = 0;
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        bytes = br.ReadBytes((Int32)stream.Length);
                    }
                }
            }
            catch
            {
            }

            return bytes;
        }

        private void ClickGeneralButton(uint button, double X, double Y)
        {
            // Calibration move for one button. A confirmed slot reuses its stored pan/tilt
            // strings; an unconfirmed one computes a target from the click on the sub view. Either
            // way, the result goes to TempPan/TempTilt and to the camera.
            string[] retArray = new string[2];
            string panValue = "-1";
            string tiltValue = "-1";

            // Pan/tilt is read through the service before a case is chosen, so the sub-view
            // computation runs after a fresh position request.
            PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);

            // Every case repeats one pattern for slot n - 1. X and Y arrive as whole pixels from
            // CalibrationSubClick and are widened to double for ClickSubCamera.
            switch (button)
            {
                case 7: //(HOME)
                    panValue = marketsData.marketsData[6].panValue;
                    tiltValue = marketsData.marketsData[6].tiltValue;
                    if (marketsData.marketsData[6].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 8:
                    panValue = marketsData.marketsData[7].panValue;
                    tiltValue = marketsData.marketsData[7].tiltValue;
                    if (marketsData.marketsData[7].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 9:
                    panValue = marketsData.marketsData[8].panValue;
                    tiltValue = marketsData.marketsData[8].tiltValue;
                    if (marketsData.marketsData[8].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 12:
                    panValue = marketsData.marketsData[11].panValue;
                    tiltValue = marketsData.marketsData[11].tiltValue;
                    if (marketsData.marketsData[11].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 13:
                    panValue = marketsData.marketsData[12].panValue;
                    tiltValue = marketsData.marketsData[12].tiltValue;
                    if (marketsData.marketsData[12].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 14:
                    panValue = marketsData.marketsData[13].panValue;
                    tiltValue = marketsData.marketsData[13].tiltValue;
                    if (marketsData.marketsData[13].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 17:
                    panValue = marketsData.marketsData[16].panValue;
                    tiltValue = marketsData.marketsData[16].tiltValue;
                    if (marketsData.marketsData[16].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 18:
                    panValue = marketsData.marketsData[17].panValue;
                    tiltValue = marketsData.marketsData[17].tiltValue;
                    if (marketsData.marketsData[17].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                case 19:
                    panValue = marketsData.marketsData[18].panValue;
                    tiltValue = marketsData.marketsData[18].tiltValue;
                    if (marketsData.marketsData[18].isConfirm)
                    {
                        retArray[0] = panValue;
                        retArray[1] = tiltValue;
                    }
                    else { PtzCamera.ClickSubCamera(LastPan, LastTilt, X, Y, ref retArray); }
                    break;
                default: break;
            }

            // The two strings, stored or computed, are parsed into TempPan/TempTilt and sent to
            // the camera unchanged.
            cmnParsingRawData parser = new cmnParsingRawData();
            TempPan = parser.hexToDec(retArray[0]);
            TempTilt = parser.hexToDec(retArray[1]);

            PTZCameraService.sharedInstance().setPanTiltPosition(PtzCamera, retArray[0], retArray[1]);
        }

        #endregion
        

        #region Public Methods

        /// <summary>
        /// This function is used to delete a camera
        /// Before deleting a camera, 
        /// from database should be deleted
        /// from CameraArray should be deleted
        /// from Page tigger deleteCamera()
        /// </summary>
        public override void DeleteCamera()
        {
            // Afterwards TrackingLib is null and IsInitialized is 0. Every library method then
            // returns its not-ready value, and InitCamera would leave the camera uninitialized.
            finalizeTrackingLib();          // Free up the memory in the Camera()
        }

        /// <summary>
        /// Update camera setting
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        public override int UpdateCameraSetting(CameraSetting update, ImageNotifyTimer timerImg)
        {
            // Return codes: 0 when the new setting equals the current one, and nothing else
            // happens. 2 when the IP address, the sub-camera address (only for the camera type
            // checked) or the camera type differs. 1 for any other change. In both nonzero cases
            // the new setting replaces the old one and is pushed to an initialized library.
            int ret;

            if (Setting.CheckValues(update)) { ret = 0; }
            else
            {
                if (Setting.IpAddress != update.IpAddress) { ret = 2; }
                else if (ushort.Parse((Setting.CameraType).ToString()) == (int)CameraType.AW_HE130 &&
                    Setting.SubIpAddress != update.SubIpAddress)
                {
                    ret = 2;
                }
                else if (!(Setting.CameraType).ToString().Equals((update.CameraType).ToString())) { ret = 2; }
                else { ret = 1; }

                // Is there a change in face recognition
                bool template_update = !(Setting.TemplateMatchingLevel == update.TemplateMatchingLevel);
                // The face target is resent when detection switches to manual from another mode,
                // even if the face ID is unchanged; otherwise only when the face ID differs.
                // Example: Detection "auto" → "manual" with the same ID gives true.
                bool face_update;

                if(Setting.Detection != update.Detection && update.Detection == "manual")
                {
                    face_update = true;
                }
                else
                {
                    face_update = !(Setting.FaceRecognitionID == update.FaceRecognitionID);
                }

                // Stop image imgTimer
                if (update.Frame != null && Setting.Frame != null && 
                    !(Setting.Frame).Equals(update.Frame) && timerImg != null)
                {
                    // A frame change restarts the image timer with the new frame value. Both
                    // frames must be non-null and a timer must be supplied; otherwise the timer
                    // keeps its old frame.
                    timerImg.Stop();
                    timerImg.SetFrame(Convert.ToUInt16(update.Frame));
                    // Start image imgTimer
                    timerImg.Start();
                }

                // Setting is replaced before the library update because updateTrackingLibSetting
                // reads every value from Setting.
                Setting = update;

                if (IsInitialized == 1)
                {
                    // Without an initialized library, only the stored setting changes; InitCamera
                    // pushes it when it runs.
                    updateTrackingLibSetting(template_update, face_update);
                }
            }

            return ret;
        }

        /// <summary>
        /// Update camera status
        /// </summary>
        /// <returns></returns>
        public override unsafe int UpdateCameraStatus()
        {
            // Polls the camera and returns IS_CHANGED.FALSE or TRUE, plus DESCRIBED_BASE when
            // Setting.Detection was flipped to match the camera, or ERR_ERROR after an exception.
            // All reads happen under trackingLibLock into a fresh CameraStatus. A failed
            // image-adjust read copies the previous value, so it does not count as a change.
            try
            {
                int trackingState = 0;
                int retAngleType = 0;
                int retCenterPos = 0;
                int retCenterPosArea = 0;
                int retPanTiltLimit = 0;
                string retFocus;
                string retIris;

                sbyte angleType = 0;
                ushort posX = 0;
                ushort posY = 0;
                int area_x = 0;
                int area_y = 0;
                int area_width = 0;
                int area_height = 0;
                sbyte upLimit = 0;
                sbyte downLimit = 0;
                sbyte leftLimit = 0;
                sbyte rightLimit = 0;
                CameraStatus updateStatus = new CameraStatus();

                bool check_detect;
                int ret = (int)ERR_CODE.ERR_OK;
                int retVal = 0;
                // Come into the lock range.
                lock (trackingLibLock)
                {
                    if (IsInitialized == 1)
                    {
                        // One bit mask carries several flags; it is decoded further down only if
                        // this call succeeded.
                        ret = TrackingLib.GetTrackingState(&trackingState);
                        if (WebSocketProcess.softwareType == true)
                        {
                            // Angle type and control-center data exist only with tracking enabled.
                            // Without it, the -1 codes keep them out of the status, and only the
                            // bit flags, limits and image-adjust values are filled.
                            retAngleType = TrackingLib.GetAngleType(&angleType);
                            retCenterPos = TrackingLib.GetControlCenterPos(&posX, &posY);
                            retCenterPosArea = TrackingLib.GetControlCenterPosArea(
                            &area_x, &area_y, &area_width, &area_height);
                        }
                        else
                        {
                            retAngleType = -1;
                            retCenterPos = -1;
                            retCenterPosArea = -1;
                            angleType = -1;
                            posX = 0;
                            posY = 0;
                            area_x = -1;
                            area_y = -1;
                            area_width = -1;
                            area_height = -1;
                        }
                        // The pan/tilt limits come back as sbytes and are later cast to ushort. A
                        // negative limit therefore turns into a large number, for example -1
                        // becomes 65535.
                        retPanTiltLimit = TrackingLib.CamCmdGetPanTiltLimit(
                            &upLimit, &downLimit, &leftLimit, &rightLimit);

                        // Each image-adjust value is read only when its capability flag from
                        // GetImageAdjustCmdFeasibility allows it. A good read also updates
                        // retImageAdjust, so the Set* stepping starts from the camera's actual
                        // value.
                        if (retImageAdjust.focus)
                        {
                            retFocus = GetFocus();
                            if (retFocus != null)
                            {
                                updateStatus.Focus = retFocus;
                                retImageAdjust.focusValue = retFocus;
                            }
                            else
                            {
                                updateStatus.Focus = Status.Focus;
                            }
                        }
                        else
                        {
                            updateStatus.Focus = Status.Focus;
                        }

                        if (retImageAdjust.iris)
                        {
                            retIris = GetIris();
                            if (retIris != null)
                            {
                                updateStatus.Iris = retIris;
                                retImageAdjust.irisValue = retIris;
                            }
                            else
                            {
                                updateStatus.Iris = Status.Iris;
                            }
                        }
                        else
                        {
                            updateStatus.Iris = Status.Iris;
                        }

                        if (retImageAdjust.focusMode)
                        {
                            // FocusAuto is a change flag, not the mode. It is true only on the
                            // poll where the mode differs from lastFocusMode, and the mode itself
                            // goes to retImageAdjust.focusModeValue. Example: modes 1, 1, 0 on
                            // three polls give true, false, true. Without the capability, the
                            // field keeps the fresh status's default.
                            int focusMode = GetFocusAuto();
                            if (focusMode >= 0)
                            {
                                if (this.lastFocusMode != focusMode)
                                {
                                    updateStatus.FocusAuto = true;
                                    retImageAdjust.focusModeValue = focusMode;
                                    this.lastFocusMode = focusMode;
                                }
                                else
                                {
                                    updateStatus.FocusAuto = false;
                                }
                            }
                            else
                            {
                                updateStatus.FocusAuto = Status.FocusAuto;
                            }
                        }

                        if (retImageAdjust.irisMode)
                        {
                            // Same change-flag logic for the iris mode, compared against
                            // lastIrisMode.
                            int irisMode = GetIrisAuto();
                            if (irisMode >= 0)
                            {
                                if (this.lastIrisMode != irisMode)
                                {
                                    updateStatus.IrisAuto = true;
                                    retImageAdjust.irisModeValue = irisMode;
                                    this.lastIrisMode = irisMode;
                                }
                                else
                                {
                                    updateStatus.IrisAuto = false;
                                }
                            }
                            else
                            {
                                updateStatus.IrisAuto = Status.IrisAuto;
                            }
                        }

                        // Gain, white balance, shutter and ND filter follow one rule: a read of 0
                        // or more is taken, and -1 from the getter keeps the old value. Without
                        // the capability, the field stays at the fresh status's default.
                        if (retImageAdjust.gain)
                        {
                            int retGain = GetGain();
                            if (retGain >= 0)
                            {
                                updateStatus.Gain = retGain;
                                retImageAdjust.gainValue = retGain;
                            }
                            else
                            {
                                updateStatus.Gain = Status.Gain;
                            }
                        }

                        if (retImageAdjust.wb)
                        {
                            int retWb = GetWbValue();
                            if (retWb >= 0)
                            {
                                updateStatus.Wb = retWb;
                                retImageAdjust.wbValue = retWb;
                            }
                            else
                            {
                                updateStatus.Wb = Status.Wb;
                            }
                        }

                        if (retImageAdjust.shutter)
                        {
                            int retShutter = GetShutter();
                            if (retShutter >= 0)
                            {
                                updateStatus.Shutter = retShutter;
                                retImageAdjust.shutterValue = retShutter;
                            }
                            else
                            {
                                updateStatus.Shutter = Status.Shutter;
                            }
                        }

                        if (retImageAdjust.ndFilter)
                        {
                            int retNdFilter = GetNDFilter();
                            if (retNdFilter >= 0)
                            {
                                updateStatus.NdFilter = retNdFilter;
                                retImageAdjust.ndFilterValue = retNdFilter;
                            }
                            else
                            {
                                updateStatus.NdFilter = Status.NdFilter;
                            }
                        }

                        // The preset image flag set by UpdatePresetImage is consumed by exactly
                        // one poll, which leaves the fresh status's image fields as constructed.
                        // Every other poll forces imageUpdate to false and empties imageList.
                        if (recordList.update)
                        {
                            recordList.update = false;
                        }
                        else
                        {
                            updateStatus.imageUpdate = false;
                            updateStatus.imageList.Clear();
                        }


                        // The SD state goes to three places: retsdState, the status and
                        // retImageAdjust. It is read on every initialized poll, whether or not the
                        // tracking state read succeeded.
                        int getSdcardState = GetSdcardState();
                        retsdState = getSdcardState;
                        updateStatus.sdRecord = getSdcardState;
                        retImageAdjust.sdRecordValue = getSdcardState;
                        
                        // The zoom capabilities are copied from the last
                        // GetImageAdjustCmdFeasibility run, not read again.
                        updateStatus.ZoomPosCapability = retImageAdjust.zoomPosCapability;
                        updateStatus.ZoomSpeedCapability = retImageAdjust.zoomSpeedCapability;


                        // The flags below are set only when GetTrackingState succeeded; on failure
                        // they keep the fresh status's defaults.
                        if (ret == (int)ERR_CODE.ERR_OK) //0
                        {
                            // Bit decoding of trackingState: 1 connection, 2 detection, 32
                            // tracking, 8 lost, 2048 face recognition; Angle is true when bit 16
                            // is clear. Example: 35 (1 + 2 + 32) gives Connection, Detection,
                            // Tracking and Angle true, and Lost false.
                            updateStatus.Connection = (trackingState & 1) != 0;
                            updateStatus.Detection = (trackingState & 2) != 0;
                            updateStatus.Tracking = (trackingState & 32) != 0;
                            updateStatus.Lost = (trackingState & 8) != 0;
                            updateStatus.Angle = (trackingState & 16) == 0;
                            updateStatus.FaceRecognition = (trackingState & 2048) != 0;

                            // The first nine preset entries are set to true whenever the state
                            // read works.
                            updateStatus.Preset[0] = true;
                            updateStatus.Preset[1] = true;
                            updateStatus.Preset[2] = true;
                            updateStatus.Preset[3] = true;
                            updateStatus.Preset[4] = true;
                            updateStatus.Preset[5] = true;
                            updateStatus.Preset[6] = true;
                            updateStatus.Preset[7] = true;
                            updateStatus.Preset[8] = true;

                            if (WebSocketProcess.softwareType == true)
                            {
                                if (retAngleType == (int)ERR_CODE.ERR_OK) //0
                                {
                                    updateStatus.AngleType = (ushort)angleType;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetAngleType is Failed:" + retAngleType, (ushort)LogLevel.ERROR);
                                }

                                if (retCenterPos == (int)ERR_CODE.ERR_OK) //0
                                {
                                    updateStatus.TargetPosition[0] = posX;
                                    updateStatus.TargetPosition[1] = posY;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetControlCenterPos is Failed:" + retCenterPos, (ushort)LogLevel.ERROR);
                                }

                                if (retCenterPosArea == (int)ERR_CODE.ERR_OK) //0
                                {
                                    updateStatus.TargetPositionSetArea.area_x = area_x;
                                    updateStatus.TargetPositionSetArea.area_y = area_y;
                                    updateStatus.TargetPositionSetArea.area_width = area_width;
                                    updateStatus.TargetPositionSetArea.area_height = area_height;
                                }
                                else
                                {
                                    CommonHelper.RecLog("GetControlCenterPosArea is Failed:" + retCenterPosArea, (ushort)LogLevel.ERROR);
                                }
                            }

                            if (retPanTiltLimit == (int)ERR_CODE.ERR_OK) //0
                            {
                                updateStatus.PanTiltLimit[0] = (ushort)upLimit;
                                updateStatus.PanTiltLimit[1] = (ushort)downLimit;
                                updateStatus.PanTiltLimit[2] = (ushort)leftLimit;
                                updateStatus.PanTiltLimit[3] = (ushort)rightLimit;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetPanTiltLimit is Failed:" + retPanTiltLimit, (ushort)LogLevel.ERROR);
                            }
                        }
                        else if (ret != (int)ERR_CODE.ERR_BUSY) //-8
                        {
                            // A busy library (ERR_BUSY) is skipped without a log entry; any other
                            // failure is logged.
                            CommonHelper.RecLog("GetTrackingState is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }
                    }
                    else
                    {
                        // Not ready: no library call is made, and the fresh default status still
                        // replaces Status below, so a camera that is being initialized reports
                        // defaults.
                        ret = (int)ERR_CODE.ERR_ERROR; //-99
                    }
                } //lock


                // CheckValues returning true means the old and new status are equal, so nothing
                // changed.
                if (Status.CheckValues(updateStatus))
                {
                    retVal = (int)IS_CHANGED.FALSE;
                }
                else
                {
                    retVal = (int)IS_CHANGED.TRUE;
                }


                // write access to Status
                lock (Status)
                {
                    // Assigning the reference swaps the whole status at once; the lock is taken on
                    // the outgoing instance.
                    Status = updateStatus;
                }


                // Keeps Setting.Detection in line with the camera: bit 64 set means auto detection
                // is on. At most one of the two branches fires per call, because the first runs
                // only with the bit clear and the second only with it set. Example: Setting says
                // "auto" and the bit is clear, so Setting becomes "manual" and retVal becomes TRUE
                // or FALSE plus DESCRIBED_BASE.
                if (ret == (int)ERR_CODE.ERR_OK && IsInitialized == 1)
                {
                    check_detect = ((trackingState & 64) == 0 ? 0 : 1) != 0;
                    if (Setting.Detection == "auto" && !check_detect)
                    {
                        Setting.Detection = "manual";
                        retVal += (int)IS_CHANGED.DESCRIBED_BASE;
                    }

                    if (Setting.Detection == "manual" && check_detect)
                    {
                        Setting.Detection = "auto";
                        retVal += (int)IS_CHANGED.DESCRIBED_BASE;
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("UpdateCameraStatus is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }

            // Reached only when an exception escaped the body above.
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Get the stream parameters (audio, H.264 channels) of the camera
        /// </summary>
        /// <param name="cameraID"></param>
        /// <returns></returns>
        public unsafe MStreamParamDate GetStreamParamDate(ushort cameraID)
        {
            // Combines database data (address, login and password for this ID, plus its IP) with
            // stream settings read from the library. When the library is not ready, only the
            // database part is filled. Each failed library read is logged and leaves that field as
            // constructed.
            ushort[] cameraIds = new ushort[] { cameraID };
            Dictionary<ushort, ArrayList> cameraAddressList = TrackingControl.Database.Dal.Camera.CameraDal.GetCameraAddressLoginPassword(cameraIds);
            MStreamParamDate streamParam = new MStreamParamDate(cameraIds, cameraAddressList);
            int ret = -1;

            try
            {
                streamParam.ip = TrackingControl.Database.Dal.Camera.CameraDal.GetCameraSetting(cameraID).IpAddress;

                lock (trackingLibLock)
                {
                    if (IsInitialized == 1)
                    {
                        int audioMode = 0;
                        ret = TrackingLib.CamCmdGetAudioSupportMode(&audioMode);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            streamParam.audioIsOn = audioMode;
                        }
                        else
                        {
                            CommonHelper.RecLog("CamCmdGetAudioSupportMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        bool transmitMode = false;
                        // Channels are numbered 1 to 4 for the library and stored at index channel
                        // - 1. transmitMode is shared across the loop and stored only on a
                        // successful read.
                        for (int channel = 1; channel <= 4; channel++)
                        {
                            ret = TrackingLib.CamCmdGetH264TransmitMode(channel, &transmitMode);
                            if (ret == (int)ERR_CODE.ERR_OK)
                            {
                                streamParam.H264TransmitIsOn[channel - 1] = transmitMode;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264TransmitMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                            }

                            int resolution = 0;
                            ret = TrackingLib.CamCmdGetH264Resolution(channel, &resolution);
                            if (ret == (int)ERR_CODE.ERR_OK)
                            {
                                streamParam.resolution[channel - 1] = resolution;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264Resolution is Failed:" + ret, (ushort)LogLevel.ERROR);
                            }

                            int frameRate = 0;
                            ret = TrackingLib.CamCmdGetH264FrameRate(channel, &frameRate);
                            if (ret == (int)ERR_CODE.ERR_OK)
                            {
                                streamParam.frameRate[channel - 1] = frameRate;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetH264FrameRate is Failed:" + ret, (ushort)LogLevel.ERROR);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetStreamParamDate is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }

            return streamParam;
        }

        /// <summary>
        /// Create the binary data of an image command
        /// </summary>
        /// <param name="cmdName">Image/GetImage/Record/SubImage</param>
        /// <param name="resp">true: add the camera data and the image</param>
        /// <returns></returns>
        public byte[] CreateImageCommandData(string cmdName, bool resp)
        {
            // Builds the image message. The command name is zero-padded to 32 bytes, e.g.
            // "notify,Image" (12 characters) plus 20 zeros. With resp false, or when the zoom read
            // or image update fails, those 32 bytes are the whole message. Unknown names return
            // null.
            string command;
            if (cmdName == "Image") { command = "notify,Image"; }
            else if (cmdName == "GetImage") { command = "response,GetImage"; }
            else if (cmdName == "Record") { command = "response,Record"; }
            else if (cmdName == "SubImage") { command = "notify,SubImage"; }
            else { return null; }

            Byte[] cmdNameBytes = Enumerable.Concat(Encoding.ASCII.GetBytes(command), new Byte[32 - command.Length]).ToArray();
            if (!resp)
            {
                return cmdNameBytes;
            }

            // The ID is written as at least four ASCII digits, e.g. 7 → "0007". An ID of 10000 or
            // more gives five digits and shifts every later field.
            Byte[] bytes_ID = Encoding.ASCII.GetBytes(ID.ToString("0000"));
            Byte[] bytes_Zoom = GetZoom();
            if (bytes_Zoom == null)
            {
                return cmdNameBytes;
            }

            // A failed image update also returns just the 32-byte name.
            if (UpdateCameraImageData() != (int)ERR_CODE.ERR_OK)
            {
                return cmdNameBytes;
            }

            Byte[] bytes_Pattern = GetPattern();
            Byte[] bytes_TrackingArea = GetTrackingArea();
            Byte[] bytes_FaceArea = GetFaceArea();
            Byte[] bytes_UpperBodyArea = GetUpperBodyArea();

            // Layout: name 32 bytes, ID 4, zoom 3, then four areas of 32 bytes each. The header is
            // 167 bytes for a four-digit ID, followed by imageBufferLength bytes from imageBuffer.
            Byte[] responseData = Enumerable.Concat(cmdNameBytes,
                Enumerable.Concat(bytes_ID, Enumerable.Concat(bytes_Zoom,
                Enumerable.Concat(bytes_Pattern, Enumerable.Concat(bytes_TrackingArea,
                Enumerable.Concat(bytes_FaceArea, bytes_UpperBodyArea)))))).ToArray();

            int headerLength = responseData.Length;
            int imageLength = (int)imageBufferLength;
            Byte[] message = new Byte[headerLength + imageLength];
            // The element size of byte is 1, so the header copy length equals headerLength.
            int typeSize = Marshal.SizeOf(message.GetType().GetElementType());
            Buffer.BlockCopy(responseData, 0, message, 0, headerLength * typeSize);
            Buffer.BlockCopy(imageBuffer, 0, message, headerLength, imageLength);

            return message;
        }

        /// <summary>
        /// Read the face recognition target (image and name) from the library
        /// </summary>
        /// <returns></returns>
        public unsafe int UpdateFaceRecognitionData()
        {
            // Reads the current face target into faceRecImageBuffer and faceRecTargetName. On
            // success, the used length goes to faceRecBufferLength and EnabledFaceRecognition
            // becomes true. Only the lock is taken here; IsInitialized is not checked.
            int ret = -1;

            try
            {
                lock (trackingLibLock)
                {
                    int bufferLength = MAX_FACE_RECOGNITION_BUF_SIZE;
                    // The library writes up to MAX_FACE_RECOGNITION_BUF_SIZE image bytes and the
                    // target name. bufferLength goes in as the capacity and comes back as the
                    // number of bytes used.
                    fixed (byte* p_image = &faceRecImageBuffer[0], p_name = &faceRecTargetName[0])
                    {
                        ret = TrackingLib.GetFaceRecognitionTarget((sbyte*)p_image, &bufferLength, (sbyte*)p_name);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            faceRecBufferLength = bufferLength;
                            EnabledFaceRecognition = true;
                        }
                        else
                        {
                            CommonHelper.RecLog("GetFaceRecognitionTarget is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return ret;
            }

            // A zero length, whether just read or left over from before, wipes the name, so the
            // notification carries an all-zero 512-byte name.
            if (faceRecBufferLength == 0)
            {
                for (int n = 0; n < faceRecTargetName.Length; n++)
                {
                    faceRecTargetName[n] = 0;
                }
            }

            return ret;
        }

        /// <summary>
        /// Create the binary data of the face recognition notification
        /// </summary>
        /// <returns></returns>
        public byte[] CreateFaceRecognitionCommandData()
        {
            // Message layout: 32-byte name, four-digit ID, the 512-byte target name, then a 46 ×
            // 46 JPEG thumbnail of the face. Without a face image, the 548-byte header is the
            // whole message. A failed read or a failed image decode returns null.
            string cmdName = "notify,FaceRecognition";
            Byte[] cmdNameBytes = Enumerable.Concat(Encoding.ASCII.GetBytes(cmdName), new Byte[32 - cmdName.Length]).ToArray();
            Byte[] bytes_ID = Encoding.ASCII.GetBytes(ID.ToString("0000"));

            if (UpdateFaceRecognitionData() != (int)ERR_CODE.ERR_OK)
            {
                return null;
            }

            Byte[] responseData = Enumerable.Concat(cmdNameBytes, Enumerable.Concat(bytes_ID, faceRecTargetName)).ToArray();
            if (faceRecBufferLength <= 0)
            {
                return responseData;
            }

            Byte[] bytes_FaceImage;
            int typeSize;
            try
            {
                // Only the used bytes of the face buffer are decoded.
                Byte[] faceImage = new Byte[faceRecBufferLength];
                typeSize = Marshal.SizeOf(faceImage.GetType().GetElementType());
                Buffer.BlockCopy(faceRecImageBuffer, 0, faceImage, 0, faceRecBufferLength);

                // The stream stays open: the bitmap reads from it while it is drawn.
                MemoryStream ms = new MemoryStream(faceImage);
                Bitmap source = new Bitmap(ms);

                // The thumbnail is drawn with bicubic scaling under CommonValue.LockGraphics,
                // which serializes the drawing with any other code taking that lock.
                Bitmap thumbnail = new Bitmap(46, 46);
                lock (TrackingControl.Common.CommonValue.LockGraphics)
                {
                    Graphics graphics = Graphics.FromImage(thumbnail);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    if (source != null)
                    {
                        graphics.DrawImage(source, 0, 0, 46, 46);
                    }
                }

                using (ms = new MemoryStream())
                {
                    // MemoryStream.ToArray still works after Close, so the JPEG bytes can be taken
                    // after closing the stream.
                    thumbnail.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    ms.Close();
                    bytes_FaceImage = ms.ToArray();
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("Create Face Recognition Command Data Failed(during image drawing):" + e.Message, (ushort)LogLevel.ERROR);
                return null;
            }

            int headerLength = responseData.Length;
            int imageLength = bytes_FaceImage.Length;
            Byte[] message = new Byte[headerLength + imageLength];
            Buffer.BlockCopy(responseData, 0, message, 0, headerLength * typeSize);
            Buffer.BlockCopy(bytes_FaceImage, 0, message, headerLength, imageLength);

            return message;
        }

        /// <summary>
        /// Get the connection state of the camera
        /// </summary>
        /// <returns></returns>
        public override unsafe bool GetConnected()
        {
            try
            {
                lock (trackingLibLock)
                {
                    // False when the library is gone or not ready. Otherwise the result is bit 1
                    // of the tracking state, read live rather than from Status.
                    if (TrackingLib == null || IsInitialized != 1)
                    {
                        return false;
                    }

                    int state;
                    if (TrackingLib.GetTrackingState(&state) == (int)ERR_CODE.ERR_OK)
                    {
                        return (state & 1) != 0;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetTrackingState is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Get zoom position
        /// </summary>
        /// <returns>ASCII of 000(WIDE)-100(TELE)</returns>
        public unsafe byte[] GetZoom()
        {
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return null;
                    }

                    double zoomPos;
                    int ret = TrackingLib.CamCmdGetZoomPos(&zoomPos);
                    if (ret == (int)ERR_CODE.ERR_OK)
                    {
                        // The zoom position from 0.0 to 1.0 becomes three ASCII digits. The "000"
                        // format rounds, e.g. 0.456 → 45.6 → "046", and 1.0 → "100".
                        return Encoding.ASCII.GetBytes((zoomPos * 100).ToString("000"));
                    }
                    // null tells CreateImageCommandData to send only the command name.
                    CommonHelper.RecLog("CamCmdGetZoomPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return null;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("GetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return null;
            }
        }

        /// <summary>
        /// Get the tracking state
        /// </summary>
        /// <returns>1:Lost, 2:Detection, 3:Other, 9:Not connected</returns>
        public ushort GetState()
        {
            // Reads the cached Status, not the library. It returns 9 when not ready or not
            // connected, then checks Lost before Detection, so a status with both set reports
            // DEVICE_STATUS_ERROR.
            if (IsInitialized != 1)
            {
                return 9;
            }
            if (!Status.Connection)
            {
                return 9;
            }
            if (Status.Lost)
            {
                return (ushort)deviceStatus.DEVICE_STATUS_ERROR;
            }
            if (Status.Detection)
            {
                return (ushort)deviceStatus.DEVICE_STATUS_TRACKING_ON;
            }
            return (ushort)deviceStatus.DEVICE_STATUS_TRACKING_OFF;
        }

        public byte[] GetPattern()
        {
            // Encodes the rectangle as "x,y,width,height" in ASCII, zero-padded to 32 bytes, e.g.
            // "10,20,300,400" (13 characters) plus 19 zeros. Text over 32 characters makes the
            // padding size negative, and the allocation throws.
            string area = patternArea.area_x + "," + patternArea.area_y + "," + patternArea.area_width + "," + patternArea.area_height;
            return Enumerable.Concat(Encoding.ASCII.GetBytes(area), new Byte[32 - area.Length]).ToArray();
        }

        public byte[] GetTrackingArea()
        {
            // Same 32-byte encoding as GetPattern.
            string area = trackingArea.area_x + "," + trackingArea.area_y + "," + trackingArea.area_width + "," + trackingArea.area_height;
            return Enumerable.Concat(Encoding.ASCII.GetBytes(area), new Byte[32 - area.Length]).ToArray();
        }

        public byte[] GetFaceArea()
        {
            // Same 32-byte encoding as GetPattern.
            string area = faceDetectionArea.area_x + "," + faceDetectionArea.area_y + "," + faceDetectionArea.area_width + "," + faceDetectionArea.area_height;
            return Enumerable.Concat(Encoding.ASCII.GetBytes(area), new Byte[32 - area.Length]).ToArray();
        }

        public byte[] GetUpperBodyArea()
        {
            // Same 32-byte encoding as GetPattern.
            string area = upperBodyDetectionArea.area_x + "," + upperBodyDetectionArea.area_y + "," + upperBodyDetectionArea.area_width + "," + upperBodyDetectionArea.area_height;
            return Enumerable.Concat(Encoding.ASCII.GetBytes(area), new Byte[32 - area.Length]).ToArray();
        }

        #endregion

        #region Set Method for TrackingControl AutoTrackingLib
        /// <summary>
        /// Set tracking target position
        /// </summary>
        /// <param name="posX">X-coordinate</param>
        /// <param name="posY">Y-coordinate</param>
        /// <returns></returns>
        public int SetTrackingTargetPos(ushort posX, ushort posY)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }

                // Coordinates must lie inside the stored image size. While the size is still
                // ushort.MaxValue, any value up to 65534 passes.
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
                    // Library failure codes are returned as they are; only an exception becomes
                    // ERR_ERROR.
                    int ret = TrackingLib.SetTrackingTargetPos(posX, posY);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetTrackingTargetPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetTrackingTargetPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                }
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Set tracking action
        /// </summary>
        /// <param name="action">ON/OFF</param>
        /// <returns></returns>
        public int SetTrackingAction(bool action)
        {
            int ret;
            
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The bool maps to the library's ON and OFF action values.
                    if (action)
                    {
                        ret = TrackingLib.SetTrackingAction((sbyte)Action.ACTION_ON);
                    }
                    else
                    {
                        ret = TrackingLib.SetTrackingAction((sbyte)Action.ACTION_OFF);
                    }
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetTrackingAction is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                }
            }
            catch
            {
                // Any exception is reported as ERR_ERROR, and the exception text is not logged.
                CommonHelper.RecLog("SetTrackingAction is Failed:" + (int)ERR_CODE.ERR_ERROR, (ushort)LogLevel.ERROR);
                ret = (int)ERR_CODE.ERR_ERROR;
            }

            return ret;
        }

        /// <summary>
        /// Set control center position
        /// </summary>
        /// <param name="posX">X-coordinate</param>
        /// <param name="posY">Y-coordinate</param>
        /// <returns></returns>
        public int SetControlCenterPos(ushort posX, ushort posY)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (int)ERR_CODE.ERR_ERROR;
                }

                // Same bounds rule as SetTrackingTargetPos.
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
                    int ret = TrackingLib.SetControlCenterPos(posX, posY);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetControlCenterPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetControlCenterPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
                }
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Set angle type
        /// </summary>
        /// <param name="type">2D_DETECTOR:2D_AREA or ZOOM_POS_TYPE</param>
        /// <returns></returns>
        public int SetAngleType(ushort type)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The type is cast to sbyte, so values above 127 wrap negative.
                    int ret = TrackingLib.SetAngleType((sbyte)type);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetAngleType is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("SetAngleType is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set pan speed
        /// </summary>
        /// <param name="speed">0.0(Sloe)-1.0(Fast)</param>
        /// <returns></returns>
        public int SetPanSpeed(double speed)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The speed goes to the library as given; the 0.0–1.0 range is not enforced
                    // here.
                    int ret = TrackingLib.CamCmdSetPanSpeed(speed);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetPanSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPanSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set tilt speed
        /// </summary>
        /// <param name="speed">0.0(Sloe)-1.0(Fast)</param>
        /// <returns></returns>
        public int SetTiltSpeed(double speed)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Same pass-through as SetPanSpeed.
                    int ret = TrackingLib.CamCmdSetTiltSpeed(speed);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetTiltSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetTiltSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set pan tilt speed
        /// </summary>
        /// <param name="pan">0.0(Sloe)-1.0(Fast)</param>
        /// <param name="tilt">0.0(Sloe)-1.0(Fast)</param>
        /// <returns></returns>
        public int SetPanTiltSpeed(double pan, double tilt)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    int ret = TrackingLib.CamCmdSetPanTiltSpeed(pan, tilt);
                    if (ret == (int)ERR_CODE.ERR_OK)
                    {
                        // After a successful call, the PTZ pan/tilt reading is refreshed while
                        // trackingLibLock is still held; this path needs PtzCamera to exist.
                        PTZCameraService.sharedInstance().getPanTiltPosition(PtzCamera);
                    }
                    else
                    {
                        CommonHelper.RecLog("CamCmdSetPanTiltSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPanTiltSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set zoom speed
        /// </summary>
        /// <param name="speed">0.0(Sloe)-1.0(Fast)</param>
        /// <returns></returns>
        public int SetZoomSpeed(double speed)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.

            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Same pass-through as SetPanSpeed, for zoom.
                    int ret = TrackingLib.CamCmdSetZoomSpeed(speed);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetZoomSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetZoomSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set zoom position
        /// </summary>
        /// <param name="position">0.0(WIDE)-1.0(TELE)</param>
        /// <returns></returns>
        public int SetZoomPosition(double position)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {   
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Uses 0.0 wide to 1.0 tele, the same scale GetZoom multiplies by 100.
                    int ret = TrackingLib.CamCmdSetZoomPos(position);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetZoomPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetZoomPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Face Recognition target selection
        /// </summary>
        /// <param name="x">X-coordinate of Face Image</param>
        /// <param name="y">Y-coordinate of Face Image</param>
        /// <returns></returns>
        public unsafe int SetFaceRecognitionTarget(uint x, uint y)
        {
            int ret = (int)ERR_CODE.ERR_ERROR;
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return ret;
                }

                try
                {
                    // Picks the face at (x, y) and names it "Target". The name pointer is an ANSI
                    // copy, and MAX_TARGET_NAME_SIZE is passed as its buffer size.
                    IntPtr name = Marshal.StringToHGlobalAnsi("Target");
                    ret = TrackingLib.SetFaceRecognitionTarget((sbyte*)(void*)name,
                        MAX_TARGET_NAME_SIZE, (int)x, (int)y);
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("SetFaceRecognitionTarget is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return (int)ERR_CODE.ERR_ERROR;
                }
            }

            if (ret != (int)ERR_CODE.ERR_OK)
            {
                CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + ret, (ushort)LogLevel.ERROR);
            }
            else
            {
                // EnabledFaceRecognition drops to false; UpdateFaceRecognitionData sets it again
                // after reading the new target.
                EnabledFaceRecognition = false;
            }
            return ret;
        }

        /// <summary>
        /// Face Recognition Mode On/OFF
        /// </summary>
        /// <param name="mode">ON/OFF</param>
        /// <returns></returns>
        public int SetFaceRecognitionMode(bool mode)
        {
            int ret = (int)ERR_CODE.ERR_ERROR;
            
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return ret;
                    }

                    // true maps to 1 and false to 0.
                    ret = TrackingLib.SetFaceRecognitionMode((sbyte)(mode ? 1 : 0));
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetFaceRecognitionMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("SetFaceRecognitionMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Pan Tilt limit setting
        /// </summary>
        /// <param name="direction">up/down/left/right</param>
        /// <param name="value">0-180 deg</param>
        /// <returns></returns>
        public int SetPanTiltLimit(string direction, ushort value)
        {
            int ret = (int)ERR_CODE.ERR_ERROR;
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return ret;
                }

                // An unknown direction string leaves COMMAND_NO, and the call is still made. The
                // value is cast to sbyte, so degrees above 127 wrap: 180 becomes -76.
                sbyte dir = (sbyte)PanTiltLimit.COMMAND_NO;
                if (direction == "up") { dir = (sbyte)PanTiltLimit.COMMAND_UP; }
                if (direction == "down") { dir = (sbyte)PanTiltLimit.COMMAND_DOWN; }
                if (direction == "left") { dir = (sbyte)PanTiltLimit.COMMAND_LEFT; }
                if (direction == "right") { dir = (sbyte)PanTiltLimit.COMMAND_RIGHT; }

                try
                {
                    ret = TrackingLib.CamCmdSetPanTiltLimit(dir, (sbyte)value);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetPanTiltLimit is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("CamCmdSetPanTiltLimit is failed:" + e.Message, (ushort)LogLevel.ERROR);
                }
                return (int)ERR_CODE.ERR_ERROR;
            }
        }

        /// <summary>
        /// Set focus position
        /// </summary>
        /// <param name="position">0.0(Near)-1.0(Far)</param>
        /// <returns></returns>
        public int SetFocusPosition(double position)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Uses 0.0 near to 1.0 far, the same scale GetFocus multiplies by 100.
                    int ret = TrackingLib.CamCmdSetFocusPos(position);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetFocusPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetFocusPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set focus mode
        /// </summary>
        /// <param name="status">Focus mode</param>
        /// <returns></returns>
        public int SetFocusAuto(int status)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The mode number is passed through unchanged; UpdateCameraStatus reports the
                    // resulting mode change on its next poll.
                    int ret = TrackingLib.CamCmdSetFocusMode(status);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetFocusMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetFocusMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set iris position
        /// </summary>
        /// <param name="position">0.0(Open)-1.0(Close)</param>
        /// <returns></returns>
        public int SetIrisPosition(double position)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Uses 0.0 open to 1.0 close, the same scale GetIris multiplies by 100.
                    int ret = TrackingLib.CamCmdSetIrisPos(position);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetIrisPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetIrisPos is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set iris mode
        /// </summary>
        /// <param name="status">Iris mode</param>
        /// <returns></returns>
        public int SetIrisAuto(int status)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The mode number is passed through unchanged; the next poll reports the
                    // resulting change.
                    int ret = TrackingLib.CamCmdSetIrisMode(status);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetIrisMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetIrisMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set gain
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public int SetGain(int val)

        {
            // val is a step, not a gain value: the current value's index in gainList moves by val,
            // and the value at the new index is sent. One past the end wraps to the first entry,
            // and below zero wraps to the last. Example: list [0, 3, 6, 9] with current 9 at index
            // 3 and val +1 gives index 4 = Count, so 0 is sent; val -1 from index 0 sends 9. A
            // current value not in the list is sent unchanged.
            int setVal = retImageAdjust.gainValue;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The loop runs to the end, so with a duplicate value the last match decides.
                    // An index past Count (e.g. +2 from the last entry) throws and returns
                    // ERR_ERROR.
                    for (int i = 0; i < retImageAdjust.gainList.Count; i++)
                    {
                        if (retImageAdjust.gainList[i] == retImageAdjust.gainValue)
                        {
                            if (i + val == retImageAdjust.gainList.Count)
                            {
                                setVal = retImageAdjust.gainList[0];
                            }
                            else if (i + val < 0)
                            {
                                setVal = retImageAdjust.gainList[retImageAdjust.gainList.Count - 1];
                            }
                            else
                            {
                                setVal = retImageAdjust.gainList[i + val];
                            }
                        }
                    }
                    // retImageAdjust.gainValue is not updated here; the next UpdateCameraStatus
                    // poll reads the new value back.
                    int ret = TrackingLib.CamCmdSetGain(setVal);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetGain is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetGain is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set wb value
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public int SetWbValue(int val)
        {
            // Same stepping and wrap rule as SetGain, over wbList and wbValue.
            int setVal = retImageAdjust.wbValue;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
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
                                setVal = retImageAdjust.wbList[0];
                            }
                            else if (i + val < 0)
                            {
                                setVal = retImageAdjust.wbList[retImageAdjust.wbList.Count - 1];
                            }
                            else
                            {
                                setVal = retImageAdjust.wbList[i + val];
                            }
                        }
                    }
                    int ret = TrackingLib.CamCmdSetWbValue(setVal);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetWbValue is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetWbValue is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set shutter
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public int SetShutter(int val)
        {
            // Same stepping and wrap rule as SetGain, over shutterList and shutterValue.
            int setVal = retImageAdjust.shutterValue;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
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
                                setVal = retImageAdjust.shutterList[0];
                            }
                            else if (i + val < 0)
                            {
                                setVal = retImageAdjust.shutterList[retImageAdjust.shutterList.Count - 1];
                            }
                            else
                            {
                                setVal = retImageAdjust.shutterList[i + val];
                            }
                        }
                    }
                    int ret = TrackingLib.CamCmdSetShutter(setVal);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetShutter is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetShutter is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set ND filter
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public int SetNDFilter(int val)
        {
            // Same stepping and wrap rule as SetGain, over ndFilterList and ndFilterValue.
            int setVal = retImageAdjust.ndFilterValue;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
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
                                setVal = retImageAdjust.ndFilterList[0];
                            }
                            else if (i + val < 0)
                            {
                                setVal = retImageAdjust.ndFilterList[retImageAdjust.ndFilterList.Count - 1];
                            }
                            else
                            {
                                setVal = retImageAdjust.ndFilterList[i + val];
                            }
                        }
                    }
                    int ret = TrackingLib.CamCmdSetNDFilter(setVal);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetNDFilter is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetNDFilter is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set AWB
        /// </summary>
        /// <returns></returns>
        public int SetAWB()
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // A single action with no value; retImageAdjust.awb says whether the camera
                    // offers it.
                    int ret = TrackingLib.CamCmdExecAWB();
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdExecAWB is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecAWB is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }


        /// <summary>
        /// Set ABB
        /// </summary>
        /// <returns></returns>
        public int SetABB()
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // A single action with no value; retImageAdjust.abb says whether the camera
                    // offers it.
                    int ret = TrackingLib.CamCmdExecABB();
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdExecABB is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecABB is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set User Control
        /// </summary>
        /// <returns></returns>
        public int SetUserControl(int btn)
        {
            // write access to TrackingLib
            //In the current implementation, access are not collided.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The button number is passed straight through to the library.
                    int ret = TrackingLib.CamCmdExecUserControl(btn);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdExecUserControl is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdExecUserControl is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Load preset
        /// </summary>
        /// <param name="number">Number of preset(0-8?)</param>
        /// <returns></returns>

        public int LoadPreset(ushort number)
        {

            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The preset number is cast to sbyte, so numbers above 127 wrap negative.
                    int ret = TrackingLib.CamCmdLoadPreset((sbyte)number);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdLoadPreset is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdLoadPreset is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Save preset
        /// </summary>
        /// <param name="number">Number of preset(0-8?)</param>
        /// <returns></returns>
        public int SavePreset(ushort number)
        {

            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // Same sbyte cast as LoadPreset.
                    int ret = TrackingLib.CamCmdSavePreset((sbyte)number);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSavePreset is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSavePreset is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Update Preset Image!
        /// </summary>
        /// <returns></returns>
        public void UpdatePresetImage(int id)
        {
            // Only sets the flag and id; the next UpdateCameraStatus consumes the flag.
            recordList.update = true;
            recordList.id = id;
        }

        /// <summary>
        ///  Get preset state
        /// </summary>
        /// <returns></returns>
        public PresetState GetPresetState()
        {
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }

                int ret;

                try
                {
                    sbyte isSupportingPresetName;
                    sbyte isSupportingPresetThumbnail;

                    // 100-byte buffer, one byte per preset entry. All 100 bytes are copied into
                    // the ArrayList in order, as boxed values.
                    var presetStateString = new Byte[MAX_PRESET_MAX_STATE_COUNT];
                    unsafe
                    {
                        fixed (byte* pPresetStateString = presetStateString)
                        {
                            ret = TrackingLib.CamCmdGetPresetState((sbyte*)pPresetStateString, &isSupportingPresetName, &isSupportingPresetThumbnail);

                            // Success is checked against CameraResponseCode.OK here. null means
                            // not ready, a failed call, or an exception.
                            if (ret == (int)CameraResponseCode.OK)
                            {
                                var status = new PresetState();
                                status.preset_state = new ArrayList();

                                for (int n = 0; n < MAX_PRESET_MAX_STATE_COUNT; n++)
                                {
                                    status.preset_state.Add(presetStateString[n]);
                                }

                                status.is_support_preset_name = isSupportingPresetName;
                                status.is_support_preset_thumbnail = isSupportingPresetThumbnail;

                                return status;
                            }
                            else
                            {
                                CommonHelper.RecLog("CamCmdGetPresetState is Failed:" + ret, (ushort)LogLevel.ERROR);
                                return null;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("GetPresetState is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return null;
                }
            }
        }

        /// <summary>
        ///  get the preset name and thumbnail
        /// </summary>
        public Tuple<string, string> GetPresetNameAndThumbnail(int index)
        {

            int ret = -1;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }

                // Both lengths go in as capacities (32768 and 16) and come back as the used byte
                // counts.
                uint thumbnailBufferLength = 32768;
                var presetNameBufferLength = MAX_PRESET_NAME_BUF_SIZE;
                var getpresetName = string.Empty;
                var thumbnailString = string.Empty;

                try
                {
                    var presetNameArray = new Byte[MAX_PRESET_NAME_BUF_SIZE];
                    var thumbnailByteArray = new Byte[32768];

                    unsafe
                    {
                        fixed (byte* presetName = &presetNameArray[0], thumbnail = &thumbnailByteArray[0])
                        {
                            //We still need to cast to signed byte pointer as the other library need that data type
                            ret = TrackingLib.CamCmdGetPresetNameAndThumbnail((sbyte)index, (sbyte*)presetName,
                                                                            &presetNameBufferLength,
                                                                            (sbyte*)thumbnail, &thumbnailBufferLength);

                            // Copies only the used name bytes. A reported length above 16 would
                            // index past the buffer and end in the catch below.
                            byte[] presetNameTempArray = new byte[presetNameBufferLength];
                            for (int n = 0; n < presetNameBufferLength; n++)
                            {
                                presetNameTempArray[n] = presetNameArray[n];
                            }

                            //To avoid the NULL being copied to byte array
                            //we will only use the valid bytes and cast to string.
                            byte[] thumbnailTempArray = new byte[thumbnailBufferLength];
                            for (int n = 0; n < thumbnailBufferLength; n++)
                            {
                                thumbnailTempArray[n] = thumbnailByteArray[n];
                            }

                            String presetNameString = System.Text.Encoding.ASCII.GetString(presetNameTempArray);
                            // The name is the text from the second character up to the first NUL,
                            // trimmed. Example: bytes 'x','A','B',0 give splitIndex 3 and
                            // Substring(1, 2) = "AB". With no NUL, the name stays empty.
                            int splitIndex = presetNameString.IndexOf('\0');
                            if (splitIndex >= 0)
                            {
                                getpresetName = presetNameString.Substring(1, splitIndex-1).Trim();
                            }
                            

                            // The thumbnail is decoded even when ret reports failure; a decode
                            // error lands in the catch and returns empty strings.
                            using (MemoryStream ms = new MemoryStream(thumbnailTempArray))
                            {
                                using (Image image = Image.FromStream(ms))
                                {
                                    thumbnailString = CommonHelper.ImgToBase64String(image);

                                    if (ret == (int)CameraResponseCode.OK)
                                    {
                                        return new Tuple<string, string>(getpresetName, thumbnailString);
                                    } 
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("CamCmdGetPresetNameAndThumbnail is failed:" + e.Message, (ushort)LogLevel.ERROR);
                    return new Tuple<string, string>(string.Empty, string.Empty);
                }


                // Results: null when not ready, a name and Base64 pair on success, and empty
                // strings for a failed call or an exception.
                if (ret != (int)CameraResponseCode.OK)
                {
                    CommonHelper.RecLog("GetPresetNameAndThumbnail is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return new Tuple<string, string>(string.Empty, string.Empty);
                }

                return null;
            }
        }

        /// <summary>
        ///  set the preset name
        /// </summary>
        public int SetPresetName(int presetNo, string presetName)
        {
            CommonHelper.RecLog("Camera.SetPresetName start", (ushort)LogLevel.COMMUNICATION);
            
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The name goes to the library as an ANSI copy in unmanaged memory. Each call
                    // is logged at COMMUNICATION level with its number and name.
                    IntPtr presetNamePtr = Marshal.StringToHGlobalAnsi(presetName);
                    unsafe
                    {
                        
                        
                        var ret = TrackingLib.CamCmdSetPresetName(presetNo, (sbyte*)(void*)presetNamePtr);
                        CommonHelper.RecLog("Camera.SetPresetName ret:" + ret, (ushort)LogLevel.COMMUNICATION);
                        CommonHelper.RecLog("Camera.SetPresetName presetNo :" + presetNo, (ushort)LogLevel.COMMUNICATION);

                        CommonHelper.RecLog("Camera.SetPresetName presetName : "  + presetName, (ushort)LogLevel.COMMUNICATION);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("CamCmdSetPresetName is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }
                        return ret;
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPresetName is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;

            
        }

        /// <summary>
        ///  Get the preset speed
        /// </summary>
        public int GetPresetSpeed()
        {
            CommonHelper.RecLog("Camera.GetPresetSpeed start", (ushort)LogLevel.COMMUNICATION);
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    unsafe
                    {
                        int presetSpeed;
                        // The speed read is returned even when ret reports failure; only not-ready
                        // and exceptions give ERR_ERROR.
                        int ret = TrackingLib.CamCmdGetPresetSpeed(&presetSpeed);
                        CommonHelper.RecLog("Camera.GetPresetSpeed ret: " + ret, (ushort)LogLevel.COMMUNICATION);
                        CommonHelper.RecLog("Camera.GetPresetSpeed presetSpeed: " + presetSpeed, (ushort)LogLevel.COMMUNICATION);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("CamCmdGetPresetSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }
                        return presetSpeed;
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdGetPresetSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }

        /// <summary>
        /// Set preset speed
        /// </summary>
        public int SetPresetSpeed(int speed)
        {
            CommonHelper.RecLog("Camera.SetPresetSpeed start", (ushort)LogLevel.COMMUNICATION);
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return (int)ERR_CODE.ERR_ERROR;
                    }

                    // The speed is passed through unchanged, and the call and its result are
                    // logged at COMMUNICATION level.
                    var ret = TrackingLib.CamCmdSetPresetSpeed(speed);
                    CommonHelper.RecLog("Camera.SetPresetSpeed ret ：" + ret, (ushort)LogLevel.COMMUNICATION);
                    CommonHelper.RecLog("Camera.SetPresetSpeed speed ：" + speed, (ushort)LogLevel.COMMUNICATION);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("CamCmdSetPresetSpeed is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }
                    return ret;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdSetPresetSpeed is failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
            return (int)ERR_CODE.ERR_ERROR;
        }
        #endregion

        #region Set Method for Camera
        /// <summary>
        /// Update TrackingControl AutoTrackingLib
        /// </summary>
        private unsafe void updateTrackingLibSetting(bool templateMatchingLevelUpdate, bool faceRecognitionIdUpdate)
        {
            // Pushes Setting to the library in a fixed order under one lock. Max zoom is always
            // sent; everything else only with tracking enabled. A failed step is logged and the
            // next step still runs, but an exception stops all remaining steps.
            try
            {
                lock (trackingLibLock)
                {

                    int ret = TrackingLib.SetCameraMaxZoomRatio((short)Setting.MaxZoom);
                    if (ret != (int)ERR_CODE.ERR_OK)
                    {
                        CommonHelper.RecLog("SetCameraMaxZoomRatio is Failed:" + ret, (ushort)LogLevel.ERROR);
                    }

                    if (WebSocketProcess.softwareType == true)
                    {

                        ret = TrackingLib.SetCameraPosHeight((short)Setting.PositionHeight);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetCameraPosHeight is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        ret = TrackingLib.SetTargetDistance((short)Setting.PositionDistance);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetTargetDistance is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        ret = TrackingLib.SetTargetAngle(Setting.PositionAngle);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetTargetAngle is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        double upperBodyZoomPos;
                        // For each angle type, AngleMode true sends 255 and false sends the stored
                        // percentage as a fraction, e.g. AngleZoom 45 → 0.45. Index 0 feeds the
                        // upper-body value, 1 full body, 2 full.
                        if (Setting.AngleMode[0]) { upperBodyZoomPos = 255; }
                        else { upperBodyZoomPos = ((double)Setting.AngleZoom[0]) / 100; }

                        double fullBodyZoomPos;
                        if (Setting.AngleMode[1]) { fullBodyZoomPos = 255; }
                        else { fullBodyZoomPos = ((double)Setting.AngleZoom[1]) / 100; }

                        double fullZoomPos;
                        if (Setting.AngleMode[2]) { fullZoomPos = 255; }
                        else { fullZoomPos = ((double)Setting.AngleZoom[2]) / 100; }

                        ret = TrackingLib.SetAngleTypeZoomPos(upperBodyZoomPos, fullBodyZoomPos, fullZoomPos);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetAngleTypeZoomPos is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        // Detection "auto" maps to 1; anything else maps to 0.
                        sbyte modeValue = (sbyte)(Setting.Detection == "auto" ? 1 : 0);
                        ret = TrackingLib.SetDetectMode(modeValue);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetDetectMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        modeValue = (sbyte)(Setting.AutoStart ? 1 : 0);
                        ret = TrackingLib.SetAutoTrackingStartMode(modeValue);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetAutoTrackingStartMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        // Lost "home" maps to 1 and is sent with the wait seconds; anything else
                        // maps to 0.
                        modeValue = (sbyte)(Setting.Lost == "home" ? 1 : 0);
                        ret = TrackingLib.SetTargetLostAction(modeValue, Setting.LostActionWaitSec);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetTargetLostAction is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        // Sensitivity is cast to sbyte before sending, and so is the template
                        // level below.
                        modeValue = (sbyte)Setting.Sensitivity;
                        ret = TrackingLib.SetSensitivity(modeValue);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetSensitivity is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }


                        // The template level is sent only when it changed; InitCamera passes false
                        // here.
                        if (templateMatchingLevelUpdate)
                        {
                            modeValue = (sbyte)Setting.TemplateMatchingLevel;
                            ret = TrackingLib.SetTemplateMatchingPriority((int)modeValue);
                            if (ret != (int)ERR_CODE.ERR_OK)
                            {
                                CommonHelper.RecLog("SetTemplateMatchingPriority is Failed:" + ret, (ushort)LogLevel.ERROR);
                            }
                        }

                        int area_x = Setting.DisableArea.area_x;
                        int area_y = Setting.DisableArea.area_y;
                        int area_width = Setting.DisableArea.area_width;
                        int area_height = Setting.DisableArea.area_height;
                        ret = TrackingLib.SetTrackingMaskArea(
                            area_x, area_y, area_width, area_height);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetTrackingMaskArea is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        // The mask is read back right after setting it and copied into Setting, so
                        // Setting holds the values the library keeps. If the read fails, Setting
                        // keeps what was sent.
                        ret = TrackingLib.GetTrackingMaskArea(
                            &area_x, &area_y, &area_width, &area_height);

                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("GetTrackingMaskArea is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }
                        else
                        {
                            Setting.DisableArea.area_x = area_x;
                            Setting.DisableArea.area_y = area_y;
                            Setting.DisableArea.area_width = area_width;
                            Setting.DisableArea.area_height = area_height;
                        }

                        // Two full-width bands on a 4096-unit extent: one from y 0 with height
                        // DetectArea[0], one from y DetectArea[1] with height 4096. Example:
                        // DetectArea [500, 3500] gives the bands 0–500 and from 3500 on.
                        int area1X = 0;
                        int area1Y = 0;
                        int area1Width = 4096;
                        int area1Height = Setting.DetectArea[0];
                        int area2X = 0;
                        int area2Y = Setting.DetectArea[1];
                        int area2Width = 4096;
                        int area2Height = 4096;
                        ret = TrackingLib.SetAutoDetectMaskArea(area1X, area1Y,
                            area1Width, area1Height, area2X, area2Y,
                            area2Width, area2Height);
                        if (ret != (int)ERR_CODE.ERR_OK)
                        {
                            CommonHelper.RecLog("SetAutoDetectMaskArea is Failed:" + ret, (ushort)LogLevel.ERROR);
                        }

                        if ((Setting.SceneFileName!="") && Setting.SceneFileName != null)
                        {
                            {
                                ret = TrackingLib.SetSceneFile(null);
                                if (ret != (int)ERR_CODE.ERR_OK)
                                {
                                    CommonHelper.RecLog("SetSceneFile is Failed:" + ret, (ushort)LogLevel.ERROR);
                                }
                            }
                        }
                        else
                        {
                            ret = 0;
                        }

                        if (faceRecognitionIdUpdate)
                        {
                            // A face ID loads the stored face from the database, and its decoded
                            // contents and target name are sent. An empty contents array makes
                            // &contents[0] throw, which the outer catch logs. A null ID clears the
                            // library's target instead.
                            if (Setting.FaceRecognitionID != null)
                            {
                                var faceRecognition = TrackingControl.Database.Dal.Camera.FaceRecognitionDal.
                                    GetFaceRecognition(Convert.ToUInt16(Setting.FaceRecognitionID));
                                unsafe
                                {
                                    if (faceRecognition != null)
                                    {
                                        // Malformed Base64 throws here, and the outer catch also
                                        // handles that.
                                        byte[] contents = Convert.FromBase64String(faceRecognition.face_contents);
                                        IntPtr targetNamePtr = Marshal.StringToHGlobalAnsi(
                                            faceRecognition.target_name);

                                        fixed (byte* p_contents = &contents[0])
                                        {
                                            ret = TrackingLib.SetFaceRecognitionTarget(
                                                (sbyte*)p_contents, contents.Length,
                                                (sbyte*)(void*)targetNamePtr, MAX_TARGET_NAME_SIZE);

                                            if (ret != (int)ERR_CODE.ERR_OK)
                                            {
                                                CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + ret, (ushort)LogLevel.ERROR);
                                            }
                                            else
                                            {
                                                EnabledFaceRecognition = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //not find the face recognition
                                        CommonHelper.RecLog("Face Recognition File is invalid.", (ushort)LogLevel.ERROR);
                                    }
                                }
                            }
                            else
                            {
                                // Null pointers and zero sizes clear the target.
                                ret = TrackingLib.SetFaceRecognitionTarget(null, 0, null, 0);
                                if (ret != (int)ERR_CODE.ERR_OK)
                                {
                                    CommonHelper.RecLog("SetFaceRecognitionTarget is Failed:" + ret, (ushort)LogLevel.ERROR);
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

        public int GetSdcardState() {
            int ret = -1;
            try { 
            // Returns -1 for every failure or unmatched case. PtzCamera must exist, the priority
            // mode must be 1, 4, 8 or 9, and the recording state must be 65 (→ 1) or 64 (→ 0);
            // anything else gives -1.
            if (PtzCamera == null)
            {
                return -1;
            }

            int priorityMode = GetPriorityMode();
            if (priorityMode.ToString() != "1" && priorityMode.ToString() != "4" && priorityMode.ToString() != "8" && priorityMode.ToString() != "9")
            {
                return -1;
            }

            int state = GetRecState();
            if (state < 0)
            {
                return -1;
            }

                if (state == 65)
            {
                return 1;
            } else if (state == 64)
            {
                return 0;
                }
            } catch (Exception e)
            {
                // ret is still -1 here; the second log line carries the exception details.
                CommonHelper.RecLog("CamCmdGetSdState is Failed:" + ret, (ushort)LogLevel.ERROR);
                CommonHelper.RecLog(e.ToString(), (ushort)LogLevel.ERROR);
                return -1;
            }

            return -1;
        }

        private string subState(string state, int i)
        {
            // Returns the one character at index i; Substring throws when i lies outside the
            // string.
            return state.Substring(i, 1);
        }

        #endregion

        #region Get Method for Camera

        /// <summary>
        /// Get the image adjustment capability of the camera
        /// </summary>
        /// <param name="id">Camera ID</param>
        /// <returns></returns>
        public unsafe CameraImageAdjust GetImageAdjustCmdFeasibility(int id)
        {
            // Reads the capability bit mask, updates retImageAdjust in place and returns that same
            // object, or null when not ready or on failure. For each supported setting it fetches
            // the current value, plus the allowed values for gain, white balance, shutter and ND
            // filter, through nested calls that re-enter trackingLibLock.
            try
            {
                lock (trackingLibLock)
                {
                    if (IsInitialized != 1)
                    {
                        return null;
                    }

                    int capability;
                    int ret = TrackingLib.CamCmdGetCameraCapability(&capability);
                    if (ret == (int)ERR_CODE.ERR_OK)
                    {
                        // The id is only stored; the library call does not use it.
                        retImageAdjust.id = id;

                        // Bits: 1 focus, 2 focus mode, 4 iris, 8 iris mode, 16 gain, 32 white
                        // balance, 64 AWB, 128 ABB, 256 shutter, 512 ND filter, 65536 zoom
                        // position, 131072 zoom speed. Example: 196625 = 131072 + 65536 + 16 + 1
                        // enables only focus, gain and both zoom flags.
                        retImageAdjust.focus = (capability & 1) != 0;
                        if (retImageAdjust.focus)
                        {
                            // A failed read stores null. Unlike gain and the settings after it, an
                            // unsupported focus or iris keeps whatever value it held before.
                            retImageAdjust.focusValue = GetFocus();
                        }

                        retImageAdjust.focusMode = (capability & 2) != 0;
                        if (retImageAdjust.focusMode)
                        {
                            retImageAdjust.focusModeValue = GetFocusAuto();
                        }

                        retImageAdjust.iris = (capability & 4) != 0;
                        if (retImageAdjust.iris)
                        {
                            retImageAdjust.irisValue = GetIris();
                        }

                        retImageAdjust.irisMode = (capability & 8) != 0;
                        if (retImageAdjust.irisMode)
                        {
                            retImageAdjust.irisModeValue = GetIrisAuto();
                        }

                        retImageAdjust.gain = (capability & 16) != 0;
                        if (retImageAdjust.gain)
                        {
                            // The list is fetched first, then the value; the Set* stepping looks
                            // the value up in this list.
                            retImageAdjust.gainList = GetGainCapability();
                            retImageAdjust.gainValue = GetGain();
                        }
                        else
                        {
                            // An unsupported setting gets a null list and the value -1; the Set*
                            // stepping code then fails on the null list and sends nothing.
                            retImageAdjust.gainList = null;
                            retImageAdjust.gainValue = -1;
                        }

                        retImageAdjust.wb = (capability & 32) != 0;
                        if (retImageAdjust.wb)
                        {
                            retImageAdjust.wbList = GetWbCapability();
                            retImageAdjust.wbValue = GetWbValue();
                        }
                        else
                        {
                            retImageAdjust.wbList = null;
                            retImageAdjust.wbValue = -1;
                        }

                        retImageAdjust.awb = (capability & 64) != 0;
                        // AWB and ABB are single actions, so only their flags are kept.
                        retImageAdjust.abb = (capability & 128) != 0;

                        retImageAdjust.shutter = (capability & 256) != 0;
                        if (retImageAdjust.shutter)
                        {
                            retImageAdjust.shutterList = GetShutterCapability();
                            retImageAdjust.shutterValue = GetShutter();
                        }
                        else
                        {
                            retImageAdjust.shutterList = null;
                            retImageAdjust.shutterValue = -1;
                        }

                        retImageAdjust.ndFilter = (capability & 512) != 0;
                        if (retImageAdjust.ndFilter)
                        {
                            retImageAdjust.ndFilterList = GetNDFilterCapability();
                            retImageAdjust.ndFilterValue = GetNDFilter();
                        }
                        else
                        {
                            retImageAdjust.ndFilterList = null;
                            retImageAdjust.ndFilterValue = -1;
                        }

                        retImageAdjust.zoomPosCapability = (capability & 65536) != 0;
                        retImageAdjust.zoomSpeedCapability = (capability & 131072) != 0;

                        return retImageAdjust;
                    }

                    CommonHelper.RecLog("CamCmdGetImageAdjustCmdFeasibility is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return null;
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CamCmdGetImageAdjustCmdFeasibility is failed:" + e.Message, (ushort)LogLevel.ERROR);
                return null;
            }
        }

        /// <summary>
        /// Get focus position
        /// </summary>
        /// <returns>000(Near)-100(Far)</returns>
        public unsafe string GetFocus()
        {
            // Up to three reads, with a 2 ms pause after each failure, all while holding the lock.
            // Success returns the position as three digits, e.g. 0.5 → "050". Not ready, three
            // failures or an exception give null, and UpdateCameraStatus then keeps the previous
            // focus.
            int ret = -1;
            double position = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetFocusPos(&position);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return (position * 100).ToString("000");
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetFocus is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetFocus is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Get iris position
        /// </summary>
        /// <returns>000(Open)-100(Close)</returns>
        public unsafe string GetIris()
        {
            // Same retry and formatting as GetFocus, for the iris position.
            int ret = -1;
            double position = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return null;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetIrisPos(&position);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return (position * 100).ToString("000");
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetIris is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return null;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetIris is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Get focus mode
        /// </summary>
        /// <returns></returns>
        public unsafe int GetFocusAuto()
        {
            // Same retry loop. It returns the raw mode or -1, and UpdateCameraStatus treats any
            // negative value as a failed read.
            int ret = -1;
            int mode = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetFocusMode(&mode);
                        if (ret == (int)ERR_CODE.ERR_OK)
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
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetFocusAuto is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get iris mode
        /// </summary>
        /// <returns></returns>
        public unsafe int GetIrisAuto()
        {
            // Same retry loop as GetFocusAuto, for the iris mode.
            int ret = -1;
            int mode = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetIrisMode(&mode);
                        if (ret == (int)ERR_CODE.ERR_OK)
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
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetIrisAuto is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get gain
        /// </summary>
        /// <returns></returns>
        public unsafe int GetGain()
        {
            // Same retry loop. It returns the value or -1, which UpdateCameraStatus and
            // GetImageAdjustCmdFeasibility take as failure.
            int ret = -1;
            int value = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetGain(&value);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return value;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetGain is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetGain is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get wb value
        /// </summary>
        /// <returns></returns>
        public unsafe int GetWbValue()
        {
            // Same retry loop as GetGain, for white balance.
            int ret = -1;
            int value = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetWbValue(&value);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return value;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetWbValue is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetWbValue is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get shutter
        /// </summary>
        /// <returns></returns>
        public unsafe int GetShutter()
        {
            // Same retry loop as GetGain, for the shutter.
            int ret = -1;
            int value = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetShutter(&value);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return value;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetShutter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetShutter is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get ND filter
        /// </summary>
        /// <returns></returns>
        public unsafe int GetNDFilter()
        {
            // Same retry loop as GetGain, for the ND filter.
            int ret = -1;
            int value = 0;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetNDFilter(&value);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return value;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetNDFilter is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetNDFilter is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Get Priority Mode
        /// </summary>
        /// <returns></returns>
        /// 

        public unsafe int GetPriorityMode()
        {
            // Same retry loop. mode starts at ERR_OK's value only as an initializer; a mode is
            // returned only after a successful read, so -1 means not ready or failure.
            // GetSdcardState depends on this result.
            int ret = -1;
            int mode = (int)ERR_CODE.ERR_OK;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetPriorityMode(&mode);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return mode;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetPriorityMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetPriorityMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }


        /// <summary>
        /// Get Model Name
        /// </summary>
        /// <returns></returns>
        /// 
        public string GetModelName()
        {
            // Returns the camera's model text, or the string "-1" when not ready, after three
            // failed reads, or on an exception.
            int ret = -1;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return (-1).ToString();
                }
                

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {

                        // 32-byte buffer. sbyte and byte have the same size, so BlockCopy copies
                        // it byte for byte before decoding with the system default encoding.
                        sbyte[] name = new sbyte[32];

                        unsafe
                        {
                            fixed (sbyte* p_name = &name[0])
                            {
                                ret = TrackingLib.CamCmdGetModelName(p_name);
                            }
                        }

                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            byte[] nameBytes = new byte[name.Length];
                            Buffer.BlockCopy(name, 0, nameBytes, 0, name.Length);

                            string modelName = System.Text.Encoding.Default.GetString(nameBytes);
                            // Keeps the text up to the first NUL. A buffer with no NUL makes
                            // IndexOf return -1, Substring throws, and the catch returns "-1".
                            return modelName.Substring(0, modelName.IndexOf("\0"));
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdGetPriorityMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return (-1).ToString();
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetPriorityMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return (-1).ToString();
                }
                return (-1).ToString();
            }
        }

        /// <summary>
        /// Get Rec State
        /// </summary>
        /// <returns></returns>
        ///         
        public unsafe int GetRecState()
        {
            // Same retry loop; GetSdcardState maps the state it returns.
            int ret = -1;
            int state = (int)ERR_CODE.ERR_OK;

            // write access to TrackingLib
            //In the current implementation, access are not collided.
            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdGetRecState(&state);
                        if (ret == (int)ERR_CODE.ERR_OK)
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
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdGetRecState is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }
        #endregion

        #region Private Methods

        /// <summary> 
        /// Finalize TrackingControl AutoTrackingLib
        /// </summary>
        private void finalizeTrackingLib()
        {
            // Tears the library down under the lock. IsInitialized goes to 2 first, so readers
            // outside the lock such as GetState see a busy camera; then Clear, Dispose, null and 0
            // follow. If Clear or Dispose throws, the error is logged, IsInitialized stays 2 and
            // TrackingLib stays set.
            try
            {
                lock (trackingLibLock)
                {
                    if (TrackingLib != null)
                    {
                        CommonHelper.RecLog("Camera ID:" + ID + " Finalizing...", (ushort)LogLevel.INFORMATION);
                        IsInitialized = 2;              // Stop Update Camera Status
                        TrackingLib.Clear();
                        TrackingLib.Dispose();
                        TrackingLib = null;
                        IsInitialized = 0;
                        CommonHelper.RecLog("Camera ID:" + ID + " Finalized!", (ushort)LogLevel.INFORMATION);
                    }
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("Camera ID:" + ID + " Finalized Error", (ushort)LogLevel.INFORMATION);
                CommonHelper.RecLog("Clear of TrackingLib is Failed:" + e.Message, (ushort)LogLevel.ERROR);
            }
        }

        /// <summary>
        /// This function is used to get a subimage
        /// </summary>
        /// <returns></returns>
        public Byte[] getSubImage()
        {
            // Builds the SubImage notification from the sub-camera's current JPEG: 32-byte name,
            // four-digit ID, the last sub-view click X and Y as four digits each, then the image
            // bytes. Returns null without a sub-camera, on the connection-failure code, or when no
            // image came back.
            ImageSource img = null;

            if (SubCamera != null)
            {
                if (0x1301 == SubCamera.GetJPEGFile(ref img))
                {
                    CommonHelper.RecLog("Sub Camera (" + SubCamera.GetIpAddressOfSubCamera() + ") Connection failed", (ushort)LogLevel.ERROR);
                }
                else
                {
                    if (img != null)
                    {
                        BitmapImage subBitmap = img as BitmapImage;
                        string cmdName = "notify,SubImage";
                        Byte[] cmdNameBytes = Enumerable.Concat(Encoding.ASCII.GetBytes(cmdName), new Byte[32 - cmdName.Length]).ToArray();

                        Byte[] bytes_ID = Encoding.ASCII.GetBytes(ID.ToString("0000"));
                        // The "0000" format rounds the doubles, e.g. 12.6 → "0013". Values of
                        // 10000 or more give five digits and shift where the image starts.
                        Byte[] bytes_SubX = Encoding.ASCII.GetBytes(subClickX.ToString("0000"));
                        Byte[] bytes_SubY = Encoding.ASCII.GetBytes(subClickY.ToString("0000"));

                        // The image bytes come from the bitmap's source stream, which
                        // BitmapImageToByteArray closes after reading.
                        Byte[] bytes_SubImage = BitmapImageToByteArray(subBitmap);
                        int responseImageBufferLength = bytes_SubImage.Length;

                        Byte[] responseData = Enumerable.Concat(cmdNameBytes,
                            Enumerable.Concat(bytes_ID, Enumerable.Concat(bytes_SubX,
                            bytes_SubY))).ToArray();

                        int headerLength = responseData.Length;
                        int imageLength = responseImageBufferLength;
                        Byte[] message = new Byte[headerLength + imageLength];
                        int typeSize = Marshal.SizeOf(message.GetType().GetElementType());
                        Buffer.BlockCopy(responseData, 0, message, 0, headerLength * typeSize);
                        Buffer.BlockCopy(bytes_SubImage, 0, message, headerLength, imageLength);

                        return message;
                    }
                }
            }
            return null;
        }

        #endregion

        #region SD Record and Preset

        /// <summary>
        /// Start or end the SD card recording
        /// </summary>
        /// <param name="sdMsg">start/end</param>
        /// <returns></returns>
        public int SettingRecord(string sdMsg)
        {
            int ret = -1;
            try
            {
                // "start" maps to mode 1 and "end" to mode 0; any other text returns -1 without a
                // library call.
                if (sdMsg == "start")
                {
                    ret = setSdRecMode(1);
                }
                else if (sdMsg == "end")
                {
                    ret = setSdRecMode(0);
                }
                return ret;
            }
            catch (Exception e)
            {
                // Exceptions are logged through log4net at Info level, with only the inner
                // exception in the message.
                _logger.Info(string.Format("SD Record catch {0}", e.InnerException));
                return ret;
            }
        }

        /// <summary>
        /// Set SD record mode
        /// </summary>
        /// <param name="mode">1:start, 0:end</param>
        /// <returns></returns>
        public int setSdRecMode(int mode)
        {
            // Same retry loop as the getters: up to three attempts with 2 ms pauses under the
            // lock. Returns ERR_OK on success and -1 otherwise.
            int ret = -1;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                for (int i = 0; i < MAX_WAIT_TIMES; i++)
                {
                    try
                    {
                        ret = TrackingLib.CamCmdSetSdRecMode(mode);
                        if (ret == (int)ERR_CODE.ERR_OK)
                        {
                            return ret;
                        }
                        Thread.Sleep(MAX_WAIT_TIME);
                    }
                    catch (Exception e)
                    {
                        CommonHelper.RecLog("CamCmdSetSdRecMode is failed:" + e.Message, (ushort)LogLevel.ERROR);
                        return -1;
                    }
                }
                if (ret != (int)ERR_CODE.ERR_OK)
                {
                    CommonHelper.RecLog("CamCmdSetSdRecMode is Failed:" + ret, (ushort)LogLevel.ERROR);
                    return -1;
                }
                return -1;
            }
        }

        /// <summary>
        /// Delete preset from the database and the camera
        /// </summary>
        /// <param name="id">Camera ID</param>
        /// <param name="preset">Number of preset</param>
        /// <returns></returns>
        public int DelPreset(ushort id, ushort preset)
        {
            // Deletes the database row first, then clears the preset in the camera. The caller
            // receives ERR_OK whether or not the camera call succeeded, and by then the row is
            // gone. -1 comes only from not-ready or an exception; if the database step throws, the
            // camera is not called.
            int ret = -1;

            lock (trackingLibLock)
            {
                if (IsInitialized != 1)
                {
                    return -1;
                }

                try
                {
                    TrackingControl.Database.Dal.Camera.CameraDal.DeletePreset(id, preset);
                    ret = TrackingLib.CamCmdClearPreset((sbyte)preset);
                    if (ret == (int)ERR_CODE.ERR_OK)
                    {
                        return ret;
                    }
                    return (int)ERR_CODE.ERR_OK;
                }
                catch (Exception e)
                {
                    _logger.Info(string.Format("Preset del catch {0}", e.InnerException));
                    return -1;
                }
            }
        }

        /// <summary>
        /// Set the current position of the PTZ camera as home
        /// </summary>
        /// <returns></returns>
        public int SetPresetToHome()
        {
            // Goes through the PTZ service rather than the library, so it needs only the PTZ
            // connection, not IsInitialized.
            if (IsConnectionWithPTZCamera)
            {
                PTZCameraService.sharedInstance().SetPresetToHome(PtzCamera);
                return (int)ERR_CODE.ERR_OK;
            }
            return -1;
        }

        #endregion

    }

}

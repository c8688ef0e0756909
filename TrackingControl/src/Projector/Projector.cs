/*
 * Controls a projector through a PjLib_Wrapper instance, on top of the shared Device base. A
 * constructor fills Setting from defaults, the database or a calibration request. InitCamera then
 * opens the library with the stored address and credentials, builds the first status and starts an
 * hourly timer that refreshes the lamp runtime and model name. Every getter and setter here sends
 * its PjLib call through pjLibLock, so timer callbacks and request threads take turns on the
 * library. On a good init IsInitialized goes 0, 2, 1, and on teardown 1, 2, 0; the getters return
 * 0 or "-1" unless it is 1.
 */
using log4net;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Device;

namespace TrackingControl.Projector
{
    public partial class Projector : Device.Device//______20180630
    {
        /// <summary>プロジェクター</summary>
        public PjLib_Wrapper PjLib;
        /// <summary>検出(顔認識)が有効かどうか</summary>
        public bool EnabledFaceRecognition;
        // 取得したカメラ画質調整情報
        public CameraImageAdjust retImageAdjust;
        /// <summary>プロジェクターが動く直前のパン角度</summary>
        public static UInt32 LastPan;
        /// <summary>プロジェクターが動く直前のチルト角度</summary>
        public static UInt32 LastTilt;
        /// <summary>プロジェクターの現在位置のパン角度</summary>
        public static UInt32 TempPan;
        /// <summary>プロジェクターの現在位置のチルト角度</summary>
        public static UInt32 TempTilt;
        /// <summary>プロジェクターのズーム値</summary>
        public static UInt32 zoomValue;
        // 照準調整かどうか
        public bool IsCalibration;

        /// <summary>
        /// Serializes each PjLib call in this class, including those made from the status timer's
        /// thread-pool callbacks. C# locks are re-entrant, so InitCamera can call
        /// finalizeTrackingLib and UpdateCameraStatus while it already holds this lock.
        /// </summary>
        private object pjLibLock = new object();//____20180630

        private ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        //カメラ情報取得最大間隔
        private TimeSpan MAX_WAIT_TIME = TimeSpan.FromMilliseconds(2);

        //ライブの画像取得バッファ最大サイズ
        private const uint MAX_IMAGE_BUF_SIZE = 512000;

        //最大待機回数
        private const uint MAX_WAIT_TIMES = 3;

        /// <summary>
        /// Per-instance buffer of MAX_IMAGE_BUF_SIZE bytes (512000), allocated by each constructor.
        /// </summary>
        private byte[] imageBuffer;
        private CameraPresetImage recordList;

        /// <summary>
        /// projector status
        /// </summary>
        private System.Timers.Timer statusTimer;
        /// <summary>
        /// Snapshot built by UpdateCameraStatus, compared with the current Status and then
        /// published as Status.
        /// </summary>
        private CameraStatus projectorStatus = null;
        private string projectorModelName = null;
        private int[] projectorInputList = null;
        /// <summary>
        /// Set to true only after Init returns 0, and set to false on a failed init or when no
        /// wrapper exists; each status snapshot copies it.
        /// </summary>
        private bool isConnection = false;
        /// <summary>
        /// A value of -1 here, together with a null model name and a null input list, is the state
        /// in which UpdateCameraStatus reads all three from the device. Once any of them holds a
        /// value, the cached values are reused, and only the hourly timer refreshes the runtime and
        /// the model name.
        /// </summary>
        private int projectorLightRunTime = -1;

        //最大input listカウント
        private const int CAM_GET_INPUT_MAX = 6;

        /// <summary>
        /// プロジェクターのコンストラクタ
        /// </summary>
        public Projector()
        {
            // Starts with a default CameraSetting and no library connection, so InitCamera must
            // run before any getter returns device data.
            ID = 65535;
            Setting = new CameraSetting();
            PjLib = new PjLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            IsInitialized = 0;
        }

        /// <summary>
        /// プロジェクターのコンストラクタ
        /// </summary>
        public Projector(ushort id)
        {
            ID = id;
            // The stored setting for this id supplies the IP address, login and password that
            // InitCamera later passes to the library.
            Setting = CameraDal.GetCameraSetting(id);
            PjLib = new PjLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            IsInitialized = 0;
        }

        /// <summary>
        /// プロジェクターのコンストラクタ
        /// </summary>
        /// <param name="cmd">リクエストコマンド</param>
        public Projector(RequestCalibrationBtnClick cmd)
        {
            ID = cmd.id;
            // Setting comes from the calibration request, not from the database.
            Setting = GetTempCameraSetting(cmd);
            PjLib = new PjLib_Wrapper();
            Status = new CameraStatus();
            imageBuffer = new byte[MAX_IMAGE_BUF_SIZE];
            retImageAdjust = new CameraImageAdjust();
            recordList = new CameraPresetImage();
            EnabledFaceRecognition = false;
            IsInitialized = 0;

            // 一時オブジェクトを生成している場合はここでプロジェクターの初期化を実施する
            if (CheckCamera())
            {
                // Only this constructor connects right away, and only when CheckCamera returns
                // true; the other two leave IsInitialized at 0 until the caller runs InitCamera.
                InitCamera();
            }
        }

        /// <summary>
        /// Projectorの初期化
        /// </summary>
        public override unsafe void InitCamera()
        {
            // A value of 2 marks the init as in progress. A getter that already holds the lock
            // sees it and returns its fallback value.
            IsInitialized = 2;
            lock (pjLibLock)
            {
                // PjLib is null after a finalize, so in that case this call only resets the flags
                // and does not reconnect.
                if (PjLib != null)
                {
                    CommonHelper.RecLog("Projector ID:" + ID.ToString() + " Initializing...", TrackingOwner.TrackingControl);
                    Int32 iret;
                    try
                    {
                        // The library takes ANSI C strings, so each setting string is copied into
                        // unmanaged memory and freed right after Init returns.
                        IntPtr intPtrIp = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Setting.IpAddress);
                        IntPtr intPtrLogin = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Setting.Login);
                        IntPtr intPtrPassword = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Setting.Password);
                        iret = PjLib.Init((sbyte*)intPtrIp.ToPointer(), (UInt16)(4352), (sbyte*)intPtrLogin.ToPointer(), (sbyte*)intPtrPassword.ToPointer());
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtrIp);
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtrLogin);
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtrPassword);
                    }
                    catch (Exception ex)
                    {
                        CommonHelper.RecLog(ex.Message, TrackingMessageLevel.Error);
                        // -99 marks an exception thrown by the wrapper, as opposed to an error
                        // code it returned, and then takes the same failure path below.
                        iret = -99;//原因不明のエラー()
                    }
                    if (iret != 0)
                    {
                        CommonHelper.RecLog("Init is Failed:" + iret.ToString(), TrackingMessageLevel.Error);
                        // On failure the wrapper is torn down and replaced with a new one, so a
                        // later InitCamera call starts from an unused wrapper. finalizeTrackingLib
                        // leaves IsInitialized at 0.
                        finalizeTrackingLib();
                        PjLib = new PjLib_Wrapper();
                        isConnection = false;
                        return;
                    }
                    // Set to 1 before UpdateCameraStatus, because the getters it calls return 0,
                    // null or "-1" while this is not 1; the connection is set first so the status shows it.
                    IsInitialized = 1;
                    isConnection = true;
                    UpdateCameraStatus();
                    CommonHelper.RecLog("Projector ID:" + ID.ToString() + " Initialized!", TrackingOwner.TrackingControl);
                    // statusTimer Set each 60min
                    if (statusTimer != null) statusTimer.Dispose();
                    // 1000 * 3600 ms is 60 minutes, and AutoReset makes the timer fire every hour.
                    // Any timer left from an earlier InitCamera is disposed first, so repeated
                    // inits do not pile up callbacks.
                    statusTimer = new System.Timers.Timer(1000 * 3600); // init 60min
                    statusTimer.Elapsed += StatusTimer_Elapsed;
                    statusTimer.AutoReset = true;
                    statusTimer.Start();
                }
                else
                {
                    IsInitialized = 0;
                    isConnection = false;
                }
            }
        }

        private void StatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, and each getter takes pjLibLock itself. The new values
            // stay in the cached fields until the next UpdateCameraStatus copies them into Status.
            // The input list is not refreshed here.
            projectorLightRunTime = GetLightRuntime();
            projectorModelName = GetPjModelName();
        }

        public override void DeleteCamera()
        {
            // Disposing the timer first stops further hourly refreshes. A callback that reaches
            // the getters after teardown finds IsInitialized not 1 and returns fallback values.
            if (statusTimer != null) statusTimer.Dispose();
            finalizeTrackingLib();
        }

        /// <summary>
        /// カメラ情報の更新(Common.Model.Camera.CameraSettingを引数に取るメソッド)
        /// </summary>
        /// <param name="update">カメラ設定情報</param>
        /// <returns>
        /// <para>0:カメラ情報の更新必要なし</para>
        /// <para>1:テンプレート画像の更新が必要</para>
        /// <para>2:カメラの再起動のみが必要</para>
        /// </returns>
        public override int UpdateCameraSetting(CameraSetting update, ImageNotifyTimer timerImg)
        {
            int result, iCheckImgTimeout;
            // A true result from CheckValues counts as no difference: Setting is left as it is,
            // the image timer is not touched, and the result is 0.
            if (Setting.CheckValues(update))
            {
                result = 0;
            }
            else
            {
                // The checks run in order and the first match wins, so a restart (2) outranks an
                // image path change (1). For example, the same IP and type with a new ImagePath
                // gives 1, while a new IP with a new ImagePath gives 2.
                if (Setting.IpAddress != update.IpAddress)
                {
                    result = 2;
                }
                else if (ushort.Parse(Setting.CameraType.ToString()) == (int)TrackingControl.Camera.CameraType.AW_HE130 && Setting.SubIpAddress != update.SubIpAddress)
                {
                    // The sub address counts only when the current type parses to AW_HE130. For
                    // any other type, a changed SubIpAddress alone falls through to the later
                    // checks.
                    result = 2;
                }
                else if (!Setting.CameraType.Equals(update.CameraType))
                {
                    result = 2;
                }
                else if (Setting.ImagePath != update.ImagePath)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }

                // The image timer restarts with the new frame only when a frame is given, it
                // differs from the current one and a timer was passed. This happens whichever
                // result was chosen above.
                if ((update.Frame != null) && (!Setting.Frame.Equals(update.Frame)) && timerImg != null)
                {
                    timerImg.Stop();                  
                    timerImg.SetFrame(Convert.ToUInt16(update.Frame));
                    timerImg.Start();
                }
                // The whole update object replaces Setting, so a later InitCamera uses its address
                // and credentials.
                Setting = update;
            }
            
            return result;
        }

        /// <summary>
        /// プロジェクター情報の更新
        /// </summary>
        /// <returns>
        /// <para>0:プロジェクター情報の更新必要なし</para>
        /// <para>1:プロジェクター情報の更新が必要</para>
        /// </returns>
        public override int UpdateCameraStatus()
        {
            int result = 0;
            // A new object is built on each call, so the published Status is replaced, not changed
            // in place.
            projectorStatus = new CameraStatus();

            projectorStatus.Connection = isConnection;
            projectorStatus.LightRuntime = projectorLightRunTime;
            projectorStatus.ModelName = projectorModelName;
            projectorStatus.InputList = projectorInputList;
            // Device reads happen only while all three cached values are still unset. They go
            // through the getters, which return 0 or "-1" unless IsInitialized is 1.
            if (projectorLightRunTime == -1 && projectorModelName == null && projectorInputList == null)
            {
                projectorLightRunTime = GetLightRuntime();
                projectorModelName = GetPjModelName();
                projectorInputList = GetInput().ToArray();
            }
            // Returns 0 when CheckValues reports no difference from the previous status and 1 otherwise.
            if (Status.CheckValues(projectorStatus)) result = (int)TrackingControl.Camera.IS_CHANGED.FALSE; else result = (int)TrackingControl.Camera.IS_CHANGED.TRUE;
            // The lock is taken on the Status object being replaced while the reference is
            // swapped.
            lock (Status)
            {
                Status = projectorStatus;
            }

            return result;
        }


        /// <summary>
        /// カメラの接続状態取得処理
        /// </summary>
        /// <returns>接続状態</returns>
        public override bool GetConnected()
        {
            // Reports connected no matter what isConnection or the library state is.
            return true;
        }

        /// <summary>
        /// TrackingLibの終了処理
        /// </summary>
        private void finalizeTrackingLib()
        {
            // Unlike finalizePjLib, this leaves statusTimer alone; DeleteCamera disposes the timer
            // before calling it. Clear runs before Dispose. If either one throws, the catch only
            // logs, so PjLib keeps its reference and IsInitialized stays at 2.
            try
            {
                lock (pjLibLock)//timerに入る前にlock______20180630
                {
                    // A second call finds PjLib null and does nothing.
                    if (PjLib != null)
                    {
                        CommonHelper.RecLog("Camera ID:" + ID.ToString() + " Finalizing...", TrackingOwner.TrackingControl);
                        IsInitialized = 2;
                        PjLib.Clear();
                        PjLib.Dispose();
                        PjLib = null;
                        IsInitialized = 0;
                        CommonHelper.RecLog("Camera ID:" + ID.ToString() + " Finalized!", TrackingOwner.TrackingControl);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("Camera ID:" + ID.ToString() + " Finalized Error", TrackingOwner.TrackingControl);
                CommonHelper.RecLog("Clear of TrackingLib is Failed:" + ex.Message, TrackingMessageLevel.Error);
            }

        }
        public void DeleteProjector()
        {
            // Tears down both the library and the status timer in one step, unlike DeleteCamera.
            finalizePjLib();
        }


        /// <summary>
        ///電源の状態取得処理
        /// </summary>
        /// <returns>0:Off 1:Stand By 2: On</returns>
        public unsafe Int32 GetPower()
        {
            Int32 iRes;
            Int32 iPower = 0;//0:Off 1:Stand By 2: On
            try
            {
                lock (pjLibLock)//20180630
                {
                    // Not being initialized, a nonzero library code and an exception all return 0,
                    // which is the same value as Off.
                    if (IsInitialized != 1) return 0;
                    // The library writes the state through a pointer to the local. On a nonzero
                    // code that value is ignored.
                    iRes = PjLib.PjCmdGetPower(&iPower);
                    if (iRes == 0)
                    {
                        return iPower;
                    }
                    CommonHelper.RecLog("PjCmdGetPower is Failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    return 0;
                }

            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PjCmdGetPower is failed:" + ex.Message, TrackingMessageLevel.Error);
                return 0;
            }
        }

        /// <summary>
        /// Mute状態取得処理
        /// </summary>
        /// <returns>0:Mute Off 1:Mute On</returns>
        public unsafe Int32 GetAvMute()
        {
            Int32 iRes;
            Int32 iMute = 0;//0:Mute Off 1:Mute On
            try
            {
                lock (pjLibLock)//20180630
                {
                    // The same pattern as GetPower: every failure returns 0, which is the same as
                    // Mute Off.
                    if (IsInitialized != 1) return 0;
                    iRes = PjLib.PjCmdGetAvMute(&iMute);
                    if (iRes == 0)
                    {
                        return iMute;
                    }
                    CommonHelper.RecLog("PjCmdGetAvMute is Failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    return 0;
                }

            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PjCmdGetAvMute is failed:" + ex.Message, TrackingMessageLevel.Error);
                return 0;
            }
        }

        /// <summary>
        /// ランプ使用時間取得処理
        /// </summary>
        /// <returns>ランプ使用時間</returns>
        public unsafe Int32 GetLightRuntime()
        {
            Int32 iRes;
            Int32 iLightRunTime = 0;
            try
            {
                lock (pjLibLock)//20180630
                {
                    // Failures return 0 here, while the cached projectorLightRunTime uses -1 to
                    // mean not read yet.
                    if (IsInitialized != 1) return 0;
                    iRes = PjLib.PjCmdGetLightRuntime(&iLightRunTime);
                    if (iRes == 0)
                    {
                        return iLightRunTime;
                    }
                    CommonHelper.RecLog("PjCmdGetLightRuntime is Failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    return 0;
                }

            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PjCmdGetLightRuntime is failed:" + ex.Message, TrackingMessageLevel.Error);
                return 0;
            }
        }


        /// <summary>
        /// モデル名取得処理
        /// </summary>
        /// <returns>モデル名</returns>
        public unsafe string GetPjModelName()
        {
            Int32 iRes = -1;

            lock (pjLibLock)//20180630
            {

            // Each failure path returns the string "-1", never null.
            if (IsInitialized != 1) return (-1).ToString();
            // Makes up to MAX_WAIT_TIMES (3) attempts and sleeps MAX_WAIT_TIME (2 ms) after each
            // nonzero code while still holding pjLibLock. An exception ends the loop at once.
            for (int i = 0; i < MAX_WAIT_TIMES; i++)
            {
                try
                {
                    // The library fills 32 signed bytes with a NUL-terminated name. BlockCopy
                    // reinterprets them as bytes so Encoding.Default can decode them.
                    sbyte[] name = new sbyte[32];
                    fixed (sbyte* sb = &name[0])
                    {
                        iRes = PjLib.PjCmdGetModelName(sb);
                    }
                    if (iRes == 0)
                    {
                        byte[] nameBytes = new byte[name.Length];
                        Buffer.BlockCopy(name, 0, nameBytes, 0, name.Length);

                        string modelName = Encoding.Default.GetString(nameBytes);
                        // Everything from the first NUL onward is dropped; for example, the bytes
                        // 'A','B','C',0,... give "ABC". If no NUL is present, IndexOf returns -1,
                        // Substring throws, and the catch returns "-1".
                        return modelName.Substring(0, modelName.IndexOf("\0"));
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(MAX_WAIT_TIME);
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("PjCmdGetModelName is failed:" + ex.Message, TrackingMessageLevel.Error);
                    return (-1).ToString();
                }
            }
            // Reached only after three nonzero codes, so iRes holds the last code.
            if (iRes != 0)
            {
                CommonHelper.RecLog("PjCmdGetModelName is Failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                return (-1).ToString();
            }
            return (-1).ToString();

            }

        }

        /// <summary>
        /// インプット設定処理
        /// </summary>
        /// <param name="inputNumber">インプット番号 10=VGA_1 11=VGA_2 12=VGA_3 20=DVI 30=HDMI</param>
        /// <returns>0:正常 その他:異常</returns>
        public int SetInput(int inputNumber)
        {
            lock (pjLibLock)//20180630
            {
                try
                {
                    // Unlike the getters, the setters do not check IsInitialized. After a finalize
                    // PjLib is null, so this call throws and the catch returns -99.
                    Int32 iRes = PjLib.PjCmdSetInput(inputNumber);
                    if (iRes != 0)
                        CommonHelper.RecLog("PjCmdSetInput is failed:" + iRes.ToString(), TrackingMessageLevel.Error); ;
                    return iRes;
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("PjCmdSetInput is failed:" + ex.Message, TrackingMessageLevel.Error);
                    return -99;
                }
            }
        }

        /// <summary>
        /// 電源設定処理
        /// </summary>
        /// <param name="mode">電源モード 0=Off 1=Stand By 2=On</param>
        /// <returns>0:正常 その他:異常</returns>
        public int SetPower(int mode)
        {
            lock (pjLibLock)//20180630
            {
                try
                {
                    // Passes mode on without checking it. The library's code is returned as is,
                    // and 0 means success.
                    Int32 iRes = PjLib.PjCmdSetPower(mode);
                    if (iRes != 0)
                        CommonHelper.RecLog("PjCmdSetPower is failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    return iRes;
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("PjCmdSetPower is failed:" + ex.Message, TrackingMessageLevel.Error);
                    return -99;
                }
            }
        }

        /// <summary>
        /// Mute設定処理
        /// </summary>
        /// <param name="mode">Mute状態 0=Off 1=On</param>
        /// <returns>0:正常 その他:異常</returns>
        public int SetAvMute(int mode)
        {
            lock (pjLibLock)//20180630
            {
                try
                {
                    // Passes mode on without checking it; a nonzero library code is logged and
                    // returned, and an exception gives -99.
                    Int32 iRes = PjLib.PjCmdSetAvMute(mode);
                    if (iRes != 0)
                        CommonHelper.RecLog("PjCmdSetAvMute is failed:" + iRes.ToString(), TrackingMessageLevel.Error);
                    return iRes;
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("PjCmdSetAvMute is failed:" + ex.Message, TrackingMessageLevel.Error);
                    return -99;
                }
            }
        }

        /// <summary>
        /// PjLibの終了処理
        /// </summary>
        private void finalizePjLib()
        {
            // Everything runs under pjLibLock: the library is cleared and disposed, then the timer
            // is stopped, closed and released. After this, InitCamera sees PjLib null and only
            // resets the flags.
            try
            {
                lock (pjLibLock)//timerに入る前にlock______20180630
                {
                    if (PjLib != null)
                    {
                        CommonHelper.RecLog("PjLib ID:" + ID.ToString() + " Finalizing...", TrackingOwner.TrackingControl);
                        IsInitialized = 2;
                        PjLib.Clear();
                        PjLib.Dispose();
                        PjLib = null;
                        if (statusTimer != null)
                        {
                            statusTimer.Stop();
                            statusTimer.Close();
                            statusTimer.Dispose();
                            // Clearing the reference means a later InitCamera has no old timer to
                            // dispose.
                            statusTimer = null;
                        }
                        IsInitialized = 0;
                        CommonHelper.RecLog("PjLib ID:" + ID.ToString() + " Finalized!", TrackingOwner.TrackingControl);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("PjLib ID:" + ID.ToString() + " Finalized Error", TrackingOwner.TrackingControl);
                CommonHelper.RecLog("Clear of PjLib is Failed:" + ex.Message, TrackingMessageLevel.Error);
            }
        }
    }
}

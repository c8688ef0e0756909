/*
 * Starts the tracking control service as a single-instance console process. It sets up logging and
 * the joystick, resolves the data root from the command line, reads licence and version state from
 * a native library wrapper, and loads the controller record from the database. It then fills the
 * shared CommonData and CommonValue objects, starts the WebSocket server, and polls licence status
 * on a pool thread every 10 seconds. The main thread then idles until a console control event ends
 * the process.
 */
using log4net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing.Imaging;
using System.Xml;
using System.Timers;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using TrackingControl.Device;
using TrackingControl.Common;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model;
using TrackingControl.Database;
using TrackingControl.Control;
using TrackingControl.Common.Helper;
namespace TrackingControl
{
    public class Program
    {
        /// <summary>
        /// Set only when at least two arguments are given; it then holds the quote-stripped first
        /// argument joined to dataDir.
        /// </summary>
        public static string rootPath = null;
        public static string dataDir = null;
        /// <summary>
        /// Held in a static field so the delegate passed to native code stays referenced for the
        /// process lifetime and is not garbage collected while Windows may still call it.
        /// </summary>
        static ControlCtrlDelegate consoleCtrlHandler = new ControlCtrlDelegate(HandlerRoutine);
        [DllImport("kernel32.dll")]
        static extern bool SetConsoleCtrlHandler(ControlCtrlDelegate HandlerRoutine, bool Add);
        static void Main(string[] args)
        {
            try
            {
                // Subscribed before any other setup so that exceptions escaping later steps reach
                // the logging handler.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                // Initialize Log
                CommonValue.Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                
                // Initialize PTZ 
                Joystick.getJoystickInstance().firstSearchJoystickDevices();

                // Check the duplicate start
                var thisProc = Process.GetCurrentProcess();
                // The count includes this process, so a value above 1 means another process with
                // the same name is already running; this one then exits without logging.
                if (Process.GetProcessesByName(thisProc.ProcessName).Length > 1)
                {
                    return;
                }

                // Get root path and data directory when started through command line.
                if (args.Length > 1)
                {
                    // Example: arguments "\"C:\\App\"" and "data" give the root C:\App\data, which
                    // is created if missing.
                    rootPath = args[0];
                    CommonHelper.RecLog("Tracking Control Start：rootPath=" + rootPath, Common.Constants.LOG_LEVEL_INFO);

                    dataDir = args[1];
                    CommonHelper.RecLog("Tracking Control Start：rootPath=" + dataDir, Common.Constants.LOG_LEVEL_INFO);

                    rootPath = rootPath.Replace("\"", "") + "\\" + dataDir;
                    CommonHelper.RecLog("Tracking Control Start：rootPath=" + rootPath + " dataDir=" + dataDir, Common.Constants.LOG_LEVEL_INFO);
                    CommonValue.RootPath = rootPath;
                    if (!Directory.Exists(rootPath))
                    {
                        Directory.CreateDirectory(rootPath);
                    }
                }

                // Library instance for Activation check.
                CommonValue.ActivateCheckLib = new CAutoTrackingLib_Wrapper();

                // Check DB version
                if (!DatabaseControl.CheckDBVersion())
                {
                    CommonHelper.RecLog("DB Check Fail", Common.Constants.LOG_LEVEL_INFO);
                }

                // GetActivation Status
                getAppStatus();

                // DB start log
                CommonHelper.RecLog("Tracking Control Start", Common.Constants.LOG_LEVEL_INFO);

                // Controller information
                MControl control = Database.Dal.Common.ControlDal.GetControl();
                // Without a controller record there is no id or port for the WebSocket server, so
                // startup stops here.
                if (control == null)
                {
                    CommonHelper.RecLog("Cannot get controller information from DB.", 6);
                    return;
                }
                CommonHelper.RecLog("Control Process ID:" + control.id.ToString(), Common.Constants.LOG_LEVEL_INFO);
                CommonValue.MControlID = control.id;

                // Start WebSocket service.
                ComWebApp webApp = new ComWebApp("ws://0.0.0.0:" + control.port_no);

                // When the stored flag reads 0, camera and user records are updated first and
                // SetDBVersionEncryption is then called.
                if (VersionDal.GetDBVersionEncryption() == 0)
                {
                    CameraDal.UpdataCameraDate();
                    UserDal.UpdateUserDate();
                    VersionDal.SetDBVersionEncryption();
                }

                // Camera devices keyed by a ushort id; created empty here before the server
                // starts.
                CommonData.CameraArray = new Dictionary<ushort, TrackingControl.Device.Device>();
                CommonData.SnapshotManager = new SnapshotControl();

                // for thread safe
                CommonValue.LockGraphics = new Object();
                CommonData.RP150Control = new RP150Control();

                // for Main Router.
                CommonData.SdiRouterControl = new SdiRouterControl();
                // The "get" call reads the stored capture-device settings, and the router address
                // in its Item2 is used with port 80.
                CommonData.SdiRouterControl.Init(ShortCutDal.EditImageCaputreDevice(null , null, 0,0, "get").Item2.sdiRouterAddress, 80);

                // Started only after the shared CommonData objects above have been assigned.
                webApp.Start();

                // Runs updateAppStatus on a pool thread; that loop never returns.
                ThreadPool.QueueUserWorkItem(new WaitCallback(updateAppStatus), null);

                CreateRP150ConfigFile();

                // Only registered on Windows NT platforms; elsewhere no console control handler is
                // installed.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) SetConsoleCtrlHandler(consoleCtrlHandler, true);

                // Keeps the main thread alive, since the work runs on the server and pool threads;
                // the process ends through HandlerRoutine.
                while (true)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("Program Main Error ! Error message:" + e.Message, Constants.LOG_LEVEL_ERROR);
                CommonHelper.RecLog("Program Main Error ! StackTrace message:" + e.StackTrace, Constants.LOG_LEVEL_ERROR);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            CommonHelper.RecLog("NotImplementedException", Common.Constants.LOG_LEVEL_ERROR);
        }

        /// <summary>
        /// Called by Windows on console control events such as Ctrl+C; Environment.Exit ends the
        /// whole process, so the return value is never delivered.
        /// </summary>
        public static bool HandlerRoutine(int CtrlType)
        {
            Environment.Exit(0);
            return false;
        }

        /// <summary>
        /// Fills the shared licence and version values through pointers to local variables. If the
        /// status call fails, activation and available count become 0 and the failure code is
        /// logged. Status values 0, 252, 253 and 254 also force the available count to 0. If the
        /// version call fails, all three library version parts become 255.
        /// </summary>
        private static unsafe void getAppStatus()
        {
            int ret;
            byte lic_status, lic_available;
            ret = CommonValue.ActivateCheckLib.GetActivationStatus(&lic_status, &lic_available);
            if (ret == 0)
            {
                CommonValue.AppActivate = lic_status;
                CommonValue.LicenseCountAvailable = lic_available;
                if (CommonValue.AppActivate == 0 || 
                    CommonValue.AppActivate == 252 ||
                    CommonValue.AppActivate == 253 ||
                    CommonValue.AppActivate == 254)
                {
                    CommonValue.LicenseCountAvailable = 0;
                }
            }
            else
            {
                CommonValue.AppActivate = 0;
                CommonValue.LicenseCountAvailable = 0;
                CommonHelper.RecLog("GetActivationStatus is Failed:" + ret.ToString(), Common.Constants.LOG_LEVEL_ERROR);
            }

            // ダミー
            CommonValue.LicenseCountUsing = 0;

            byte ver_major, ver_minor, ver_revision;
            ret = CommonValue.ActivateCheckLib.GetLibraryVersion(&ver_major, &ver_minor, &ver_revision);
            if (ret == 0)
            {
                CommonValue.AppVerLibraryMajor = ver_major;
                CommonValue.AppVerLibraryMinor = ver_minor;
                CommonValue.AppVerLibraryBuild = ver_revision;
            }
            else
            {
                CommonValue.AppVerLibraryMajor = 255;
                CommonValue.AppVerLibraryMinor = 255;
                CommonValue.AppVerLibraryBuild = 255;
                CommonHelper.RecLog("GetLibraryVersion is Failed:" + ret.ToString(), Common.Constants.LOG_LEVEL_ERROR);
            }

            // Each version part is cast to byte, so a part above 255 wraps; for example 300
            // becomes 44.
            var ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            CommonValue.AppVerTrackingMajor = (byte)ver.Major;
            CommonValue.AppVerTrackingMinor = (byte)ver.Minor;
            CommonValue.AppVerTrackingBuild = (byte)ver.Build;
        }

        /// <summary>
        /// Refreshes licence and version state every 10 seconds. An exception is logged and the
        /// loop continues, and the sleep sits in finally so a failing call cannot make the loop
        /// spin without pause.
        /// </summary>
        private static void updateAppStatus(object param)
        {
            while (true)
            {
                try
                {
                    getAppStatus();
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("Update App Status is failed:" + e.Message, Constants.LOG_LEVEL_ERROR);
                }
                finally
                {
                    Thread.Sleep(10000);
                }
            }
        }

        /// <summary>
        /// Ensures the RP150 configuration file exists and records its full path in CommonValue.
        /// The path is set whether or not the file already exists. A new file holds an Address root
        /// with IP and Port children. An existing file is never overwritten. Any failure is logged
        /// and does not stop startup.
        /// </summary>
        private static void CreateRP150ConfigFile()
        {
            try
            {
                string path = "C:\\ProgramData\\valnolin\\RP150config";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string target = string.Format(@"{0}\{1}", path, "RP150Config.xml");

                //定数を更新
                CommonValue.PATH_RP150_ADDRESS_CONFIG = target;

                if (!System.IO.File.Exists(target))
                {
                    System.Xml.Linq.XDocument xdoc = new System.Xml.Linq.XDocument(
                        new System.Xml.Linq.XDeclaration("1.0", "utf-8", "yes"),
                        new System.Xml.Linq.XElement("Address",
                            new System.Xml.Linq.XElement("IP", "192.168.0.9"),
                            new System.Xml.Linq.XElement("Port", "80")
                            )
                        );
                    xdoc.Save(target);
                }
            }
            catch (Exception e)
            {
                CommonHelper.RecLog("CreateRP150ConfigFile is failed:" + e.Message, Constants.LOG_LEVEL_ERROR);
            }
        }
    }
}

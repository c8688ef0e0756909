using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Fleck;
using log4net;
using TrackingControl.Common.Model;

namespace TrackingControl.Common
{
    /// <summary>
    /// Values shared by the whole application.
    /// </summary>
    public static class CommonValue
    {
        public const int E_NOERROR = 0;

        /// <summary>
        /// Replaced in Program.Main; set here so code run without Main can log.
        /// </summary>
        public static ILog Logger = LogManager.GetLogger(typeof(CommonValue));
        /// <summary>
        /// Directory of the database file; null means beside the executable.
        /// </summary>
        public static string RootPath;
        public static string PATH_RP150_ADDRESS_CONFIG;
        public static int MControlID;

        public static CAutoTrackingLib_Wrapper ActivateCheckLib;
        public static byte AppActivate;
        public static byte LicenseCountAvailable;
        public static byte LicenseCountUsing;
        public static byte AppVerLibraryMajor;
        public static byte AppVerLibraryMinor;
        public static byte AppVerLibraryBuild;
        public static byte AppVerTrackingMajor;
        public static byte AppVerTrackingMinor;
        public static byte AppVerTrackingBuild;

        public static List<IWebSocketConnection> SocketList = new List<IWebSocketConnection>();
        public static bool InitialConnectionFlag;
        public static Dictionary<ushort, string> lastUpdatedStateJson = new Dictionary<ushort, string>();
        public static object LockGraphics = new object();
        public static object lockObj = new object();
        public static Bitmap ThumbnailOFF;

        /// <summary>
        /// Rebuilt under lockObj on every state tick.
        /// </summary>
        public static List<ushort> LostCameraIdList = new List<ushort>();
        public static List<ushort> TrackingCameraIdList = new List<ushort>();
        public static List<ushort> StopCameraIdList = new List<ushort>();

        /// <summary>
        /// The logged-in user; authority_level 1 limits the camera lists to the user's cameras.
        /// </summary>
        public static MUser currentUserInfor;
        /// <summary>
        /// Camera ids (ushort) checked in the client; category 6.
        /// </summary>
        public static ArrayList CheckedCameraIdList = new ArrayList();
        public static int? CurrentSelectCameraId;
    }
}

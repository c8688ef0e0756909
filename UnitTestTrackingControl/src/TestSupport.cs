using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Fleck;
using TrackingControl;
using TrackingControl.Common;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// A connection that records what the program sends to it.
    /// </summary>
    public class RecordingConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        public List<string> Texts = new List<string>();
        public List<byte[]> Binaries = new List<byte[]>();
        public Guid Id { get; } = Guid.NewGuid();
        public Action OnOpen { get; set; }
        public Action OnClose { get; set; }
        public Action<string> OnMessage { get; set; }
        public Action<Exception> OnError { get; set; }
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public bool IsAvailable { get { return true; } }

        public Task Send(string message)
        {
            lock (Texts) Texts.Add(message);
            return Task.FromResult(0);
        }

        public Task Send(byte[] message)
        {
            lock (Binaries) Binaries.Add(message);
            return Task.FromResult(0);
        }

        /// <summary>
        /// The last text message, parsed.
        /// </summary>
        public Dictionary<string, object> Last()
        {
            lock (Texts) return TestSupport.Parse(Texts[Texts.Count - 1]);
        }
    }

    public static class TestSupport
    {
        /// <summary>
        /// A fresh database in a new root path, converted as Program converts it at its first start
        /// (which adds the Admin/Admin user), and an empty device list.
        /// </summary>
        public static void FreshDatabase()
        {
            string root = Path.Combine(Path.GetTempPath(), "tc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            CommonValue.RootPath = root;
            if (VersionDal.GetDBVersionEncryption() == 0)
            {
                CameraDal.UpdataCameraDate();
                UserDal.UpdateUserDate();
                VersionDal.SetDBVersionEncryption();
            }
            CommonData.CameraArray = new Dictionary<ushort, TrackingControl.Device.Device>();
        }

        /// <summary>
        /// A processor on a recording connection, logged in as Admin; what login sent is cleared.
        /// </summary>
        public static WebSocketProcess LoggedIn(RecordingConnection connection)
        {
            var process = new WebSocketProcess(connection);
            process.DoProcess("{\"type\":\"request\",\"command\":\"Login\",\"login\":\"Admin\",\"password\":\"Admin\",\"softwareType\":\"true\"}");
            connection.Texts.Clear();
            return process;
        }

        public static Dictionary<string, object> Parse(string json)
        {
            return new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue }.Deserialize<Dictionary<string, object>>(json);
        }
    }
}

/*
 * Runs the WebSocket server end to end against a fresh database. Two cameras are stored and
 * registered in CommonData.CameraArray, the second as an HDVC with sub-camera fields. A
 * ClientWebSocket then logs in and waits for the notification each step should produce. Console
 * output is captured so that failures logged by the broadcast can be checked. The finally block
 * restores the console and the licence count, aborts the client, stops the app's timers and
 * deletes the devices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Stubs;
using TrackingControl;
using TrackingControl.Common;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Control;
using TrackingControl.Database.Dal.Camera;
using static UnitTestTrackingControl.UnitTestWebSocketLogin;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestComWebAppDevices
    {
        /// <summary>
        /// A real client on the server as Program starts it gets the state of an initialised camera, the
        /// conference info of an HDVC once invited (the tick survives it before), and a camera it adds;
        /// a client still opening (listed, its processor not yet registered) does not stop the broadcast.
        /// </summary>
        [TestMethod]
        public void ComWebAppSendsDeviceNotificationsToALoggedInClient()
        {
            TestSupport.FreshDatabase();
            // Program keeps its own root path, so it must point at the fresh database that the DAL
            // calls now use.
            Program.rootPath = CommonValue.RootPath;
            CameraDevice.Start("127.0.0.1");
            var ids = new ushort[2];
            for (int i = 0; i < 2; i++)
            {
                // Only the second row fills in the sub-camera name, address and port, matching the
                // Hdvc it is registered as; EditCamera writes the new id back into row.id.
                var row = new MCamera(0, "cam", 2 + 2 * i, "127.0.0.1", "80", "admin", "admin", 0, 100, "0", "0", null, null, i == 1 ? "sub" : null, i == 1 ? "127.0.0.1" : null, i == 1 ? "80" : null, "admin", "admin", null, null, null, null, 0, 0);
                CameraDal.EditCamera(row, "add");
                ids[i] = (ushort)row.id;
                CommonData.CameraArray[ids[i]] = i == 1 ? (TrackingControl.Device.Device)new TrackingControl.Hdvc.Hdvc(ids[i]) : new Camera(ids[i]);
                WebSocketProcessDalPart.initCamera(ids[i]);
            }
            // Binding to port 0 lets the system pick a free port, which is then released for
            // ComWebApp to listen on.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Console output goes to a synchronized writer over log, so the broadcast's error
            // lines can be searched later.
            System.IO.TextWriter console = Console.Out, log = new System.IO.StringWriter(), synced = System.IO.TextWriter.Synchronized(log);
            Console.SetOut(synced);
            var app = new ComWebApp("ws://0.0.0.0:" + port);
            app.Start();
            var client = new ClientWebSocket();
            // Saved so the finally block can restore the shared licence count that the test
            // changes below.
            var licences = CommonValue.LicenseCountAvailable;
            try
            {
                client.ConnectAsync(new Uri("ws://127.0.0.1:" + port), CancellationToken.None).Wait(5000);
                // Camera-only mode ("false"), so no binary face recognition frames come between the notifications.
                Send(client, "{\"type\":\"request\",\"command\":\"Login\",\"login\":\"Admin\",\"password\":\"Admin\",\"softwareType\":\"false\"}");
                Assert.AreEqual("ack", Receive(client, m => (string)m["command"] == "Login")["value"]);
                lock (CommonValue.lockObj) CommonValue.lastUpdatedStateJson.Clear(); // states count as new, however late login was
                foreach (ushort id in ids) Receive(client, m => (string)m["command"] == "CameraState" && (int)m["id"] == id);
                var opening = new RecordingConnection();
                // Inserted at index 0 so the broadcast reaches this connection before the real
                // client; if it stopped the loop, the client would never see the next
                // ApplicationState.
                lock (CommonValue.SocketList) CommonValue.SocketList.Insert(0, opening);
                CommonValue.LicenseCountAvailable = (byte)(licences + 1); // marks a later tick
                Receive(client, m => (string)m["command"] == "ApplicationState" && (int)m["license_count_available"] == licences + 1);
                lock (synced) Assert.IsFalse(log.ToString().Contains("State Notify Failed")); // the writer locks on itself
                lock (CommonValue.SocketList) CommonValue.SocketList.Remove(opening);
                // Sends a power request for the HDVC with one address; the HdvcConfInfo that
                // follows must carry that address as the ip of its first address_state entry.
                Send(client, "{\"type\":\"request\",\"command\":\"power\",\"id\":[" + ids[1] + "],\"ip_address\":[\"127.0.0.2\"]}");
                Assert.AreEqual("ack", Receive(client, m => (string)m["command"] == "power")["value"]);
                var info = Receive(client, m => (string)m["command"] == "HdvcConfInfo" && (int)m["id"] == ids[1]);
                Assert.AreEqual("127.0.0.2", ((Dictionary<string, object>)((ArrayList)info["address_state"])[0])["ip"]);
                // Adds a third camera through the socket. It takes the next id, ids[1] + 1, which
                // the CameraList and CameraSetting notifications must then contain.
                Send(client, "{\"type\":\"request\",\"command\":\"EditValnoLinCamera\",\"method\":\"add\",\"name\":\"new\",\"camera_type\":0,\"ip_address\":\"127.0.0.1\",\"port_no\":80,\"login\":\"a\",\"password\":\"a\",\"frame\":0,\"zoom\":20,\"height\":1,\"distance\":1}");
                Assert.AreEqual("ack", Receive(client, m => (string)m["command"] == "EditValnoLinCamera")["value"]);
                Receive(client, m => (string)m["command"] == "CameraList" && ((ArrayList)m["id_list"]).Contains(ids[1] + 1));
                Assert.AreEqual("new", Receive(client, m => (string)m["command"] == "CameraSetting" && (int)m["id"] == ids[1] + 1)["name"]);
            }
            finally
            {
                Console.SetOut(console);
                CommonValue.LicenseCountAvailable = licences;
                client.Abort();
                // Stops every System.Timers.Timer held in a non-public instance field of the app,
                // so its periodic broadcasts do not run on into other tests.
                foreach (var field in typeof(ComWebApp).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)) (field.GetValue(app) as System.Timers.Timer)?.Stop();
                // Deletes each device left in CommonData.CameraArray.
                foreach (var device in CommonData.CameraArray.Values) device.DeleteCamera();
            }
        }
    }
}

/*
 * Sends device requests (projector power and input, camera state, RP150 set-up and camera select,
 * SDI router channel, joystick device list) through WebSocketProcess and checks both the replies
 * and the state left in device modules. Each test resets the database itself and adds its device
 * row through AddDevice. NativeState reads a field of an entry in a static dictionary of another
 * assembly by reflection, and WaitFor polls for results made on other threads. The joystick tests
 * share the set-up in JoystickCamera and end with StopJoystick, which stops the joystick instance
 * and removes the notification socket and the virtual devices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using SharpDX.DirectInput;
using Stubs;
using TrackingControl;
using TrackingControl.Common;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Control;
using TrackingControl.Database;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Projector, RP150, SDI router and joystick requests through WebSocketProcess.
    /// </summary>
    [TestClass]
    public class UnitTestWebSocketDevice
    {
        /// <summary>
        /// Adds the row through CameraDal directly, not through a request, and returns the id that
        /// EditCamera leaves in camera.id, narrowed to ushort.
        /// </summary>
        private static ushort AddDevice(int cameraType, int port)
        {
            MCamera camera = new MCamera { name = "device", ip_address = "127.0.0.1", port_no = port, login = "admin", password = "admin", camera_type = cameraType };
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditCamera(camera, "add"));
            return (ushort)camera.id;
        }

        /// <summary>
        /// A field of the in-memory device stand-in whose keyField has keyValue (the wrappers have no getter for it).
        /// </summary>
        private static object NativeState(string module, string table, string keyField, object keyValue, string field)
        {
            // module and table name a type and its static non-public dictionary field, found in
            // the assembly of CAutoTrackingLib_Wrapper.
            IDictionary states = (IDictionary)typeof(CAutoTrackingLib_Wrapper).Assembly.GetType(module).GetField(table, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Holds the dictionary's own lock while scanning, so the read is ordered against any
            // code that locks the same object.
            lock (states)
            {
                // Takes the last entry whose keyField equals keyValue; if none matches, Last
                // throws InvalidOperationException.
                object state = states.Values.Cast<object>().Last(s => Equals(s.GetType().GetField(keyField).GetValue(s), keyValue));
                return state.GetType().GetField(field).GetValue(state);
            }
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Checks up to 250 times, 100 ms apart, so about 25 seconds at most; a condition
            // already true at the start causes no sleep.
            for (int i = 0; i < 250 && !condition(); i++) Thread.Sleep(100);
            // One more check after the loop, so the result reflects the state after the last
            // sleep.
            return condition();
        }

        [TestMethod]
        public void ProjectorPowerIsSetAndReadBackWithInput()
        {
            TestSupport.FreshDatabase();
            var connection = new RecordingConnection();
            WebSocketProcess process = TestSupport.LoggedIn(connection);
            ushort id = AddDevice((int)TrackingControl.Common.Model.Enum.DeviceType.Projector, 4352);
            // The projector is put in CameraArray before initCamera is called for its id.
            CommonData.CameraArray[id] = new TrackingControl.Projector.Projector(id);
            WebSocketProcessDalPart.initCamera(id);

            // Power mode 2 is then reported back as "power" 2 by ImageAdjust.
            process.DoProcess("{\"type\":\"request\",\"command\":\"power\",\"id\":[" + id + "],\"mode\":2}");
            Assert.AreEqual("ack", connection.Last()["value"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"ImageAdjust\",\"id\":" + id + "}");
            var adjust = (Dictionary<string, object>)((ArrayList)connection.Last()["imageAdjust"])[0];
            Assert.AreEqual(2, adjust["power"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"GetInput\",\"id\":" + id + "}");
            // The input list holds exactly one entry, 30.
            CollectionAssert.AreEqual(new object[] { 30 }, ((ArrayList)connection.Last()["input_list"]).ToArray());

            // id + 1 has no device, so the power request is refused.
            process.DoProcess("{\"type\":\"request\",\"command\":\"power\",\"id\":[" + (id + 1) + "],\"mode\":2}");
            Assert.AreEqual("nack", connection.Last()["value"]);
            ((TrackingControl.Projector.Projector)CommonData.CameraArray[id]).DeleteProjector();
        }

        [TestMethod]
        public void ProjectorStateShowsTheConnectionAndItsChanges()
        {
            TestSupport.FreshDatabase();
            var connection = new RecordingConnection();
            WebSocketProcess process = TestSupport.LoggedIn(connection);
            ushort id = AddDevice((int)TrackingControl.Common.Model.Enum.DeviceType.Projector, 4352);
            var projector = new TrackingControl.Projector.Projector(id);
            CommonData.CameraArray[id] = projector;
            WebSocketProcessDalPart.initCamera(id);
            // The finally block deletes the projector even if an assert fails.
            try
            {
                process.DoProcess("{\"type\":\"request\",\"command\":\"GetCameraState\",\"id\":" + id + "}");
                // The camera state reports connection 1 for the projector.
                Assert.AreEqual(1, connection.Last()["connection"]);

                // As the state timer does: the model name and lamp hours read at init show now, then nothing changes.
                Assert.AreEqual(1, projector.UpdateCameraStatus());
                Assert.AreEqual("PJ-STANDIN", projector.Status.ModelName);
                // A second update with nothing new returns 0.
                Assert.AreEqual(0, projector.UpdateCameraStatus());
            }
            finally
            {
                projector.DeleteCamera();
            }
        }

        [TestMethod]
        public void Rp150ControllerIsInitialisedAndSelectsCamera()
        {
            TestSupport.FreshDatabase();
            // The port is chosen at random from 18800 to 19799, and the device is started on it.
            int port = 18800 + new Random().Next(1000);
            CameraDevice device = CameraDevice.Start("127.0.0.1", port);
            string config = Path.Combine(CommonValue.RootPath, "RP150Config.xml");
            // The address file holds the same IP and port and is set in CommonValue before
            // RP150Control is created.
            new XElement("Address", new XElement("IP", "127.0.0.1"), new XElement("Port", port)).Save(config);
            CommonValue.PATH_RP150_ADDRESS_CONFIG = config;
            CommonData.RP150Control = new RP150Control();
            var connection = new RecordingConnection();
            WebSocketProcess process = TestSupport.LoggedIn(connection);

            process.DoProcess("{\"type\":\"request\",\"command\":\"InitToRpController\",\"ip_address\":\"127.0.0.1\",\"http_port\":" + port + ",\"rcv_port\":49160,\"connect_flag\":1}");
            Assert.AreEqual("ack", connection.Last()["value"]);
            // The stored RP camera holds the IP, HTTP port and receive port as strings.
            CollectionAssert.AreEqual(new[] { "127.0.0.1", port.ToString(), "49160" }, CameraDal.GetRpCamera());

            // More selects than the connections a host gets at once: each must reach the panel.
            for (int index = 2; index <= 4; index++)
            {
                // Indexes 2 to 4 must show up in the device's requests as 03 to 05 after
                // "cmd=XCN:01:".
                process.DoProcess("{\"type\":\"request\",\"command\":\"RpCmdSelectCamera\",\"index\":" + index + "}");
                Assert.AreEqual("ack", connection.Last()["value"]);
            }
            // The requests are read from a snapshot (ToArray) because they arrive on other
            // threads.
            Assert.IsTrue(WaitFor(() => new[] { "03", "04", "05" }.All(n => device.Requests.ToArray().Any(r => r.Contains("cmd=XCN:01:" + n)))));
        }

        [TestMethod]
        public void SdiRouterSelectsTheCameraChannelAndReportsItsSize()
        {
            TestSupport.FreshDatabase();
            ushort id = AddDevice((int)TrackingControl.Common.Model.Enum.DeviceType.PTZCamera, 80);
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            // runSql returns an object that is closed here; channel 5 is set only on this camera's
            // row.
            DatabaseControl.GetInterance().runSql(conn, "update m_camera set sdi_channel_no = 5 where m_camera_id = " + id).Close();
            conn.Close();
            CommonData.SdiRouterControl = new SdiRouterControl();
            CommonData.SdiRouterControl.Init("127.0.0.1", 80);
            var connection = new RecordingConnection();
            WebSocketProcess process = TestSupport.LoggedIn(connection);

            process.DoProcess("{\"type\":\"request\",\"command\":\"SetSdiRouterSelectChannel\",\"id\":" + id + "}");
            Assert.AreEqual("ack", connection.Last()["value"]);
            // Element 1 of the router's Routes array holds the camera's channel, 5.
            Assert.AreEqual(5, ((int[])NativeState("NativeModule", "routers", "Ip", "127.0.0.1", "Routes"))[1]);

            process.DoProcess("{\"type\":\"request\",\"command\":\"GetSdiRouterInfo\"}");
            var info = (Dictionary<string, object>)connection.Last()["SdiRouterInfo"];
            // The router size arrives as a tuple serialised with Item1 and Item2, both 16.
            Assert.AreEqual(16, info["Item1"]);
            Assert.AreEqual(16, info["Item2"]);
        }

        /// <summary>
        /// A logged-in client that receives notifications, and an initialised camera on a camera stand-in port.
        /// </summary>
        private static WebSocketProcess JoystickCamera(RecordingConnection connection, out int port, out ushort id)
        {
            TestSupport.FreshDatabase();
            // Adding the connection to SocketList lets it receive notifications such as
            // JoyStickState, which the tests look for in connection.Texts.
            CommonValue.SocketList.Add(connection);
            WebSocketProcess process = TestSupport.LoggedIn(connection);
            port = 18800 + new Random().Next(1000);
            CameraDevice.Start("127.0.0.1", port);
            id = AddDevice((int)TrackingControl.Common.Model.Enum.DeviceType.PTZCamera, port);
            // rootPath is set before the Camera is constructed and initialised.
            Program.rootPath = CommonValue.RootPath;
            CommonData.CameraArray[id] = new TrackingControl.Camera(id);
            WebSocketProcessDalPart.initCamera(id);
            return process;
        }

        private static void StopJoystick(RecordingConnection connection)
        {
            // Stops the shared joystick instance and clears its socket id, so the next test starts
            // without a bound client.
            TrackingControl.Joystick.getJoystickInstance().Stop();
            TrackingControl.Joystick.getJoystickInstance().socketID = Guid.Empty;
            CommonValue.SocketList.Remove(connection);
            // Removes all virtual devices, so the next test's search sees only the devices it
            // adds.
            DirectInput.ClearVirtualDevices();
        }

        [TestMethod]
        public void JoystickAxesDriveTheAssignedCamera()
        {
            var connection = new RecordingConnection();
            WebSocketProcess process = JoystickCamera(connection, out int port, out ushort id);
            DeviceInstance pad = DirectInput.AddVirtualJoystick("pad");
            // Binds the pad's instance guid to this camera as its zoom controller.
            JoystickDal.EditJoystickCamera(new MJoystickCamera(null, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER, "pad", pad.InstanceGuid.ToString(), "1", id), "add");
            // Sets the joystick shortcut for the zoom speed axis.
            ShortCutDal.EditShortcut(null, (int)JoystickDal.JOYSTICK_AXIS.ZOOM_SPEED, "editJoystick");
            // The search runs only after the devices and bindings exist, so it picks them up.
            TrackingControl.Joystick.getJoystickInstance().firstSearchJoystickDevices();
            try
            {
                process.DoProcess("{\"type\":\"request\",\"command\":\"GetJoystickDeviceList\"}");
                var devices = (ArrayList)connection.Last()["deviceList"];
                // The device list reply names the pad as its first entry.
                Assert.AreEqual("pad", ((Dictionary<string, object>)devices[0])["instance_name"]);

                DirectInput.SetVirtualState(pad.InstanceGuid, new JoystickState { X = 50000, Y = 32768, Z = 32768, RotationX = 65535, RotationY = 32768, RotationZ = 32768 });
                // Speeds are set on another thread, so the pan speed is polled until it reaches
                // 0.65; tilt 0.5 and zoom 0.02 are then read directly.
                Assert.IsTrue(WaitFor(() => Math.Abs((double)NativeState("Module1", "states", "Port", port, "PanSpeed") - 0.65) < 1e-9));
                Assert.AreEqual(0.5, (double)NativeState("Module1", "states", "Port", port, "TiltSpeed"), 1e-9);
                Assert.AreEqual(0.02, (double)NativeState("Module1", "states", "Port", port, "ZoomSpeed"), 1e-9);
                // The speed throttle moved while the direction is held: the pan speed follows it.
                DirectInput.SetVirtualState(pad.InstanceGuid, new JoystickState { X = 50000, Y = 32768, Z = 65535, RotationX = 65535, RotationY = 32768, RotationZ = 32768 });
                Assert.IsTrue(WaitFor(() => Math.Abs((double)NativeState("Module1", "states", "Port", port, "PanSpeed") - 0.53) < 1e-9));
                // Looks for a notification with the given command in a snapshot of every text
                // received so far.
                Func<string, bool> received = command => connection.Texts.ToArray().Any(t => (string)TestSupport.Parse(t)["command"] == command);
                Assert.IsTrue(received("JoyStickState"));
                // The device list notification can arrive later, so it is polled for.
                Assert.IsTrue(WaitFor(() => received("JoyStickDeviceList")));
            }
            finally
            {
                StopJoystick(connection);
            }
        }

        /// <summary>
        /// A pad that fails on every poll (it reports no buttons) is dropped, and the pad after it still
        /// drives its camera.
        /// </summary>
        [TestMethod]
        public void JoystickAfterAFailingOneStillDrivesItsCamera()
        {
            var connection = new RecordingConnection();
            WebSocketProcess process = JoystickCamera(connection, out int port, out ushort id);
            DeviceInstance broken = DirectInput.AddVirtualJoystick("broken");
            // An empty Buttons array is the state this pad reports on every poll.
            DirectInput.SetVirtualState(broken.InstanceGuid, new JoystickState { Buttons = new bool[0] });
            DeviceInstance pad = DirectInput.AddVirtualJoystick("pad");
            JoystickDal.EditJoystickCamera(new MJoystickCamera(null, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER, "pad", pad.InstanceGuid.ToString(), "1", id), "add");
            // The search runs with the failing pad added before the working one.
            TrackingControl.Joystick.getJoystickInstance().firstSearchJoystickDevices();
            try
            {
                process.DoProcess("{\"type\":\"request\",\"command\":\"GetJoystickDeviceList\"}");
                DirectInput.SetVirtualState(pad.InstanceGuid, new JoystickState { X = 50000, Y = 32768, Z = 32768, RotationX = 32768, RotationY = 32768, RotationZ = 32768 });
                // The pan speed of the pad's camera still reaches 0.65 despite the failing pad.
                Assert.IsTrue(WaitFor(() => Math.Abs((double)NativeState("Module1", "states", "Port", port, "PanSpeed") - 0.65) < 1e-9));
            }
            finally
            {
                StopJoystick(connection);
            }
        }
    }
}

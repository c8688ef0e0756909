using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Stubs;
using TrackingControl;
using TrackingControl.Common;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Request.CameraControl;
using TrackingControl.Control;
using TrackingControl.Database.Dal.Camera;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// The camera commands of WebSocketProcess against the camera device stand-in at 127.0.0.1.
    /// Devices are created and initialised as SetupCamera would past the licence gate.
    /// </summary>
    [TestClass]
    public class UnitTestWebSocketCamera
    {
        /// <summary>
        /// Holds every text and binary message the process sends. Last() gives the latest text
        /// answer as a dictionary.
        /// </summary>
        private RecordingConnection connection;
        private WebSocketProcess process;

        [TestInitialize]
        public void Initialize()
        {
            TestSupport.FreshDatabase();
            // Program.rootPath is set to the same folder as CommonValue.RootPath, so both point at
            // the folder FreshDatabase prepared.
            Program.rootPath = CommonValue.RootPath;
            CameraDevice.Start("127.0.0.1");
            connection = new RecordingConnection();
            // The process is already logged in on this connection.
            process = TestSupport.LoggedIn(connection);
        }

        [TestCleanup]
        public void Cleanup()
        {
            // The process timer is stopped, then every device in the static CameraArray is
            // deleted, because the array outlives a single test.
            process.StopTimer();
            foreach (var device in CommonData.CameraArray.Values) device.DeleteCamera();
        }

        /// <summary>
        /// Writes a device row at the stand-in: type 2 is a PTZ camera, 4 an HDVC whose camera is the stand-in too.
        /// </summary>
        private static ushort SaveCamera(int id, string name, int type, string method)
        {
            bool hdvc = type == (int)DeviceType.Hdvc;
            var camera = new MCamera(id, name, type, "127.0.0.1", "80", "admin", "admin", 0, 100, "0", "0", null, null,
                hdvc ? "sub" : null, hdvc ? "127.0.0.1" : null, hdvc ? "80" : null, "admin", "admin", null, null, null, null, 0, 0);
            CameraDal.EditCamera(camera, method);
            // camera.id is read after EditCamera, so an add is expected to write the new row id
            // back into the object.
            return (ushort)camera.id;
        }

        private static ushort AddInitialisedDevice(int type)
        {
            ushort id = SaveCamera(0, "cam", type, "add");
            // The device is placed in CameraArray under the row's id before initCamera is called
            // with that id. The assert confirms IsInitialized is 1 before any command runs.
            CommonData.CameraArray[id] = type == (int)DeviceType.Hdvc ? (TrackingControl.Device.Device)new TrackingControl.Hdvc.Hdvc(id) : new Camera(id);
            WebSocketProcessDalPart.initCamera(id);
            Assert.AreEqual(1, CommonData.CameraArray[id].IsInitialized);
            return id;
        }

        private Dictionary<string, object> Send(string json)
        {
            // The answer is read right after DoProcess returns, so the last recorded text is this
            // request's answer.
            process.DoProcess(json);
            return connection.Last();
        }

        private Dictionary<string, object> Control(ushort id, string control, string arguments)
        {
            // arguments is appended as it is, so callers pass it with its leading comma, or as an
            // empty string.
            return Send("{\"type\":\"request\",\"command\":\"CameraControl\",\"id\":" + id + ",\"control\":\"" + control + "\"" + arguments + "}");
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about 10 seconds in all, and returns the
            // condition's last value.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [TestMethod]
        public void SetupCamera_IsNackWhileTheLicencesAreUsedUp()
        {
            // The row exists but no device has been created. SetupCamera is expected to answer
            // nack with errType "4" and to leave CameraArray empty.
            ushort id = SaveCamera(0, "cam", (int)DeviceType.PTZCamera, "add");

            var response = Send("{\"type\":\"request\",\"command\":\"SetupCamera\",\"id\":" + id + "}");

            Assert.AreEqual("nack", response["value"]);
            Assert.AreEqual("4", response["errType"]);
            Assert.AreEqual(0, CommonData.CameraArray.Count);
        }

        [TestMethod]
        public void CalibrationBtnClick_IsNackWhileTheLicencesAreUsedUp()
        {
            var response = Send("{\"type\":\"request\",\"command\":\"CalibrationBtnClick\",\"id\":0,\"name\":\"cal\",\"ip_address\":\"127.0.0.1\",\"port_no\":80,\"login\":\"admin\",\"password\":\"admin\",\"camera_type\":2,\"zoom\":100}");

            Assert.AreEqual("nack", response["value"]);
            // This command reports "4" in message instead of errType, and creates no device at id
            // 0.
            Assert.AreEqual("4", response["message"]);
            Assert.IsFalse(CommonData.CameraArray.ContainsKey(0));
        }

        [TestMethod]
        public void SetupCamera_UpdatesAnExistingDeviceFromItsRowAndRemovesIt()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            // The row is renamed after the device exists, so the test can see SetupCamera reload
            // the device setting from the database.
            SaveCamera(id, "renamed", (int)DeviceType.PTZCamera, "edit");

            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"SetupCamera\",\"id\":" + id + "}")["value"]);
            // The CameraSetting notify is sent just before the ack, which makes it the
            // second-to-last text.
            var notify = TestSupport.Parse(connection.Texts[connection.Texts.Count - 2]);
            Assert.AreEqual("CameraSetting", notify["command"]);
            Assert.AreEqual("renamed", notify["name"]);
            Assert.AreEqual("renamed", CommonData.CameraArray[id].Setting.Name);

            // The same command with method "remove" drops the device from CameraArray.
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"SetupCamera\",\"id\":" + id + ",\"method\":\"remove\"}")["value"]);
            Assert.IsFalse(CommonData.CameraArray.ContainsKey(id));
        }

        [TestMethod]
        public void CommandsForAnUnknownCameraAreNack()
        {
            // Id 99 has no entry in CameraArray, so both commands answer nack.
            Assert.AreEqual("nack", Control(99, "zoom", ",\"value\":0.5")["value"]);
            Assert.AreEqual("nack", Send("{\"type\":\"request\",\"command\":\"GetCameraState\",\"id\":99}")["value"]);
        }

        [TestMethod]
        public void Presets_SavedNamedLoadedAndDeletedOnTheDevice()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            Assert.AreEqual("ack", Control(id, "zoom", ",\"value\":0.3")["value"]);
            // Zoom 0.3 is saved as preset 3 and named "Desk", then zoom is moved to 0.8 before the
            // preset is loaded.
            Assert.AreEqual("ack", Control(id, "savepreset", ",\"value\":3")["value"]);
            Assert.AreEqual("ack", Control(id, "presetname", ",\"value\":3,\"name\":\"Desk\"")["value"]);
            Control(id, "zoom", ",\"value\":0.8");

            Assert.AreEqual("ack", Control(id, "loadpreset", ",\"value\":3")["value"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"GetImage\",\"id\":" + id + "}");
            byte[] frame = connection.Binaries.Last();
            // GetImage answers with a binary frame. After the 32-byte header, the three ASCII
            // characters at offset 36 are expected to read "030" here.
            Assert.AreEqual("response,GetImage", Encoding.ASCII.GetString(frame, 0, 32).TrimEnd('\0'));
            Assert.AreEqual("030", Encoding.ASCII.GetString(frame, 36, 3));
            // The thumbnail message for preset 3 is expected to start with "4*Desk".
            StringAssert.StartsWith((string)Control(id, "presetthumbnail", ",\"value\":3")["message"], "4*Desk");

            Assert.AreEqual("ack", Control(id, "presetspeed", ",\"value\":25")["value"]);
            Assert.AreEqual(25, Send("{\"type\":\"request\",\"command\":\"GetPresetSpeed\",\"id\":" + id + "}")["presetSpeed"]);

            // After the Preset command with num 3, the preset's thumbnail request answers nack, so
            // the preset is gone from the device.
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"Preset\",\"id\":[" + id + "],\"num\":3}")["value"]);
            Assert.AreEqual("nack", Control(id, "presetthumbnail", ",\"value\":3")["value"]);
        }

        [TestMethod]
        public void GetCameraState_CarriesWhatTheDeviceHolds()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            // The angle type and the "up" pan-tilt limit are set, and the status is refreshed
            // before GetCameraState is asked.
            Assert.AreEqual("ack", Control(id, "angletype", ",\"value\":2")["value"]);
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"SetPanTiltLimit\",\"id\":" + id + ",\"direction\":\"up\",\"value\":30}")["value"]);
            CommonData.CameraArray[id].UpdateCameraStatus();

            var state = Send("{\"type\":\"request\",\"command\":\"GetCameraState\",\"id\":" + id + "}");

            Assert.AreEqual("ack", state["value"]);
            Assert.AreEqual(2, state["angle_type"]);
            // pan_tilt_limit comes back as an ArrayList whose first entry holds the "up" value,
            // 30.
            Assert.AreEqual(30, ((ArrayList)state["pan_tilt_limit"])[0]);
        }

        [TestMethod]
        public void ImageAdjust_LensAndImageSettingsReachTheStateNotify()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            var device = CommonData.CameraArray[id];
            device.UpdateCameraStatus();

            // gain, wb and shutter step forward from the first entry of their lists; nd steps back and wraps to the last.
            var controls = new Dictionary<string, string> { { "focus", "0.25" }, { "iris", "0.75" }, { "focusauto", "1" }, { "irisauto", "1" },
                { "gain", "1" }, { "wb", "1" }, { "shutter", "1" }, { "nd", "-1" }, { "awb", "0" }, { "abb", "0" } };
            foreach (var control in controls)
            {
                Assert.AreEqual("ack", Control(id, control.Key, ",\"value\":" + control.Value)["value"], control.Key);
            }
            // The status is refreshed after the controls, so NotifyCameraState builds its text
            // from the new values.
            device.UpdateCameraStatus();

            var state = TestSupport.Parse(CommandControl.NotifyCameraState(id, device.Status));
            // Focus and iris come back as three-digit strings: 0.25 becomes "025" and 0.75 becomes
            // "075".
            Assert.AreEqual("025", state["focus"]);
            Assert.AreEqual("075", state["iris"]);
            Assert.AreEqual(true, state["focusAuto"]);
            Assert.AreEqual(true, state["irisAuto"]);
            Assert.AreEqual(3, state["gain"]);
            Assert.AreEqual(1, state["wb"]);
            Assert.AreEqual(1, state["shutter"]);
            Assert.AreEqual(3, state["nd"]);
        }

        [TestMethod]
        public void Tracking_TargetAndCentreShowInTheStateAndMovesAreAcknowledged()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            // target_position is expected to carry the "center" point (320, 180). "target" and the
            // other controls are only checked for ack.
            var controls = new Dictionary<string, string> { { "pan", ",\"value\":0.7" }, { "tilt", ",\"value\":0.3" }, { "pantilt", ",\"value\":0.6,\"value2\":0.4" },
                { "zoomspeed", ",\"value\":0.5" }, { "usercontrol", ",\"value\":1" }, { "center", ",\"position_x\":320,\"position_y\":180" },
                { "target", ",\"position_x\":100,\"position_y\":90" }, { "tracking", ",\"value\":1" } };
            foreach (var control in controls)
            {
                Assert.AreEqual("ack", Control(id, control.Key, control.Value)["value"], control.Key);
            }
            // A control name that the process does not handle answers nack.
            Assert.AreEqual("nack", Control(id, "unknown", "")["value"]);
            CommonData.CameraArray[id].UpdateCameraStatus();

            string request = "{\"type\":\"request\",\"command\":\"GetCameraState\",\"id\":" + id + "}";
            var state = Send(request);
            Assert.AreEqual(1, state["tracking"]);
            Assert.AreEqual(1, state["detection"]);
            CollectionAssert.AreEqual(new[] { 320, 180 }, ((ArrayList)state["target_position"]).ToArray());

            // With tracking off, the state shows 0 after the next status refresh.
            Assert.AreEqual("ack", Control(id, "tracking", ",\"value\":0")["value"]);
            CommonData.CameraArray[id].UpdateCameraStatus();
            Assert.AreEqual(0, Send(request)["tracking"]);
            // CameraStop takes a cameraList array instead of an id.
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"CameraStop\",\"cameraList\":[" + id + "]}")["value"]);
        }

        [TestMethod]
        public void PtzClick_MovesTheCameraPtz2ClickZoomsAndHomeReturnsIt()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            // The device object is kept so the test can read the pan, tilt and zoom it holds after
            // each command.
            CameraDevice camera = CameraDevice.Start("127.0.0.1");
            // home is sent first; the last checks show home leaves pan and tilt at 0x8000.
            Control(id, "home", "");

            Assert.AreEqual("ack", Control(id, "ptzclick", ",\"position_x\":600,\"position_y\":60,\"view_x\":640,\"view_y\":360")["value"]);
            // A click at (600, 60) in a 640 by 360 view lies away from the centre (320, 180), and
            // it moves both pan and tilt off 0x8000.
            Assert.AreNotEqual(0x8000, camera.Pan);
            Assert.AreNotEqual(0x8000, camera.Tilt);

            var click = Send("{\"type\":\"request\",\"command\":\"Ptz2Click\",\"id\":" + id + ",\"position_x\":200,\"position_y\":100,\"position2_x\":360,\"position2_y\":190,\"view_x\":640,\"view_y\":360}");
            Assert.AreEqual("ack", click["value"]);
            // The answer carries zoom as a fraction in (0, 1]. The device zoom is 0x555 plus that
            // fraction of 0xAAA, truncated; for example, 0.5 gives 0x555 + 0x555 = 0xAAA.
            double zoom = Convert.ToDouble(click["zoomValue"]);
            Assert.IsTrue(zoom > 0 && zoom <= 1);
            Assert.AreEqual(0x555 + (int)(zoom * 0xAAA), camera.Zoom);

            Assert.AreEqual("ack", Control(id, "home", "")["value"]);
            Assert.AreEqual(0x8000, camera.Pan);
            Assert.AreEqual(0x8000, camera.Tilt);
        }

        [TestMethod]
        public void FaceRecognition_ModeShowsInTheStateAndTheTargetIsNotified()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            var camera = (Camera)CommonData.CameraArray[id];
            // Turning the mode on, setting a target point and then refreshing the status give
            // face_recognition 1 in the state.
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"SetFaceRecognitionMode\",\"id\":" + id + ",\"mode\":\"on\"}")["value"]);
            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"SetFaceRecognitionTarget\",\"id\":" + id + ",\"position_x\":200,\"position_y\":100}")["value"]);
            camera.UpdateCameraStatus();
            Assert.AreEqual(1, Send("{\"type\":\"request\",\"command\":\"GetCameraState\",\"id\":" + id + "}")["face_recognition"]);

            // As the status timer does once a new target is set.
            Assert.IsFalse(camera.EnabledFaceRecognition);
            // The notify frame has the 32-byte header, then a 512-byte target name padded with
            // zeros from offset 36, then image bytes to the end of the frame.
            byte[] notify = camera.CreateFaceRecognitionCommandData();
            Assert.AreEqual("notify,FaceRecognition", Encoding.ASCII.GetString(notify, 0, 32).TrimEnd('\0'));
            Assert.AreEqual("Target", Encoding.ASCII.GetString(notify, 36, 512).TrimEnd('\0'));
            using (var image = Image.FromStream(new MemoryStream(notify, 36 + 512, notify.Length - 36 - 512)))
            {
                Assert.AreEqual(46, image.Width);
            }
        }

        [TestMethod]
        public void GetStreamParamDate_AnswersTheStreamsOfTheCamera()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);

            // This command takes cameraID instead of id.
            var response = Send("{\"type\":\"request\",\"command\":\"GetStreamParamDate\",\"cameraID\":" + id + "}");

            Assert.AreEqual("ack", response["value"]);
            var data = (Dictionary<string, object>)response["stream_data"];
            Assert.AreEqual("127.0.0.1", data["ip"]);
            Assert.AreEqual(1, data["audioIsOn"]);
            // The device reports four streams, of which only the first is transmitting.
            // Resolutions and frame rates halve from 1920 and 30, with integer division giving 7
            // and 3.
            CollectionAssert.AreEqual(new object[] { true, false, false, false }, ((ArrayList)data["H264TransmitIsOn"]).ToArray());
            CollectionAssert.AreEqual(new object[] { 1920, 960, 480, 240 }, ((ArrayList)data["resolution"]).ToArray());
            CollectionAssert.AreEqual(new object[] { 30, 15, 7, 3 }, ((ArrayList)data["frameRate"]).ToArray());
        }

        [TestMethod]
        public void Calibration_RunsOnTheTemporaryDeviceAtIdZero()
        {
            // The calibration device is built from the request itself instead of a database row,
            // and sits at id 0.
            CommonData.CameraArray[0] = new Camera(new RequestCalibrationBtnClick { id = 0, name = "cal", ip_address = "127.0.0.1", port_no = 80, login = "admin", password = "admin", camera_type = 2, zoom = 100 });
            Assert.AreEqual(1, CommonData.CameraArray[0].IsInitialized);
            Assert.AreEqual("ack", Control(0, "calibrationbtnclick", ",\"view_x\":640,\"view_y\":360,\"sub_view_x\":640,\"sub_view_y\":360")["value"]);
            Assert.AreEqual("ack", Control(0, "calibrationsubconfirm", ",\"value\":7")["value"]);

            // calibrationsubcancel ends the calibration and removes the entry at id 0.
            Assert.AreEqual("ack", Control(0, "calibrationsubcancel", "")["value"]);
            Assert.IsFalse(CommonData.CameraArray.ContainsKey(0));
        }

        [TestMethod]
        public void Record_IsAnsweredWithTheBinaryFrame()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);

            process.DoProcess("{\"type\":\"request\",\"command\":\"Record\",\"id\":" + id + ",\"control\":\"start\"}");

            byte[] frame = connection.Binaries.Last();
            Assert.AreEqual("response,Record", Encoding.ASCII.GetString(frame, 0, 32).TrimEnd('\0'));
            // The header, 4 bytes, 3 characters and 4 * 32 = 128 bytes add up to 167, so the frame
            // must be at least 168 bytes long.
            Assert.IsTrue(frame.Length > 32 + 4 + 3 + 4 * 32);
        }

        [TestMethod]
        public void ClipFaceImage_ReturnsTheFacesOfTheImage()
        {
            AddInitialisedDevice((int)DeviceType.PTZCamera);
            string content;
            // A blank 92 by 92 JPEG is sent as Base64. The first data_list entry is expected to
            // have width 92, the full image width.
            using (var image = new Bitmap(92, 92))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                content = Convert.ToBase64String(stream.ToArray());
            }

            var response = Send("{\"type\":\"request\",\"command\":\"ClipFaceImage\",\"content\":\"" + content + "\"}");

            Assert.AreEqual("ack", response["value"]);
            Assert.AreEqual(92, ((Dictionary<string, object>)((ArrayList)response["data_list"])[0])["width"]);
        }

        [TestMethod]
        public void Image_NotifiesFramesUntilStopTimer()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.PTZCamera);
            // Image notifies go to the sockets in CommonValue.SocketList. The connection is added
            // under the list's lock and removed in finally, even if an assert fails.
            lock (CommonValue.SocketList) CommonValue.SocketList.Add(connection);
            try
            {
                Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"Image\",\"id\":" + id + ",\"value\":50}")["value"]);
                // Frames arrive from a timer thread, so Binaries is counted under its lock.
                Assert.IsTrue(WaitFor(() => { lock (connection.Binaries) return connection.Binaries.Count > 0; }));
                Assert.AreEqual("notify,Image", Encoding.ASCII.GetString(connection.Binaries[0], 0, 32).TrimEnd('\0'));

                process.StopTimer();
                // The 200 ms wait lets a pass that is already running finish. The count must then
                // stay the same over the next 300 ms.
                Thread.Sleep(200);
                int count = connection.Binaries.Count;
                Thread.Sleep(300);
                Assert.AreEqual(count, connection.Binaries.Count);
            }
            finally
            {
                lock (CommonValue.SocketList) CommonValue.SocketList.Remove(connection);
            }
        }

        [TestMethod]
        public void GetPage_WatchesThePageAndGetThumbnailSendsTheDeviceSnapshot()
        {
            ushort id = SaveCamera(0, "cam", (int)DeviceType.PTZCamera, "add");

            // GetPage stores the ids shown on the page in ThumbnailNotifyID. With one camera and 4
            // thumbnails per page, page_num is 1.
            var page = Send("{\"type\":\"request\",\"command\":\"GetPage\",\"category\":0,\"thumbnailNum\":4,\"page\":0}");
            Assert.AreEqual(id, Convert.ToUInt16(((ArrayList)page["id_list"])[0]));
            Assert.AreEqual(1, page["page_num"]);
            CollectionAssert.AreEqual(new[] { id }, process.ThumbnailNotifyID);

            // As the master timer does with the ids every connection watches.
            CommonData.SnapshotManager = new SnapshotControl();
            CommonData.SnapshotManager.SetIpList(CameraDal.GetCameraAddressLoginPassword(process.ThumbnailNotifyID));
            try
            {
                string request = "{\"type\":\"request\",\"command\":\"GetThumbnail\",\"id\":" + id + "}";
                // The first snapshot comes from a background job, so GetThumbnail is sent again
                // until it answers ack.
                Assert.IsTrue(WaitFor(() => (string)Send(request)["value"] == "ack"));
                using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)connection.Last()["message"]))))
                {
                    // The snapshot decodes to an image 320 pixels wide, and GetCameraPower reports
                    // the camera as powered.
                    Assert.AreEqual(320, image.Width);
                }
                var power = (Dictionary<string, object>)((ArrayList)Send("{\"type\":\"request\",\"command\":\"GetCameraPower\"}")["power_states"])[0];
                Assert.AreEqual(true, power["camera_power"]);
            }
            finally
            {
                // The address list is reset to empty, so no addresses from this test stay set.
                CommonData.SnapshotManager.SetIpList(new Dictionary<ushort, ArrayList>());
            }
        }

        /// <summary>
        /// A thumbnail job whose pass fails (a projector thumbnail that is no image) waits its interval
        /// before the next pass, as a pass that succeeds does.
        /// </summary>
        [TestMethod]
        public void SnapshotJobWaitsAfterAFailedPass()
        {
            // This projector row's stored thumbnail is Base64 of plain text, not an image, so each
            // snapshot pass for it fails.
            var projector = new MCamera(0, "pj", (int)DeviceType.Projector, "127.0.0.2", "4352", "a", "a", 0, 100, "0", "0", null, null, null, null, null, null, null, null,
                new TrackingControl.Common.Model.Projector.MThumnailImage(0, Convert.ToBase64String(Encoding.ASCII.GetBytes("no image"))), null, null, 0, 0);
            CameraDal.EditCamera(projector, "add");
            // Console output goes to a synchronized writer, so the test can count the snapshot
            // error lines.
            TextWriter console = Console.Out, log = new StringWriter(), synced = TextWriter.Synchronized(log);
            Console.SetOut(synced);
            CommonData.SnapshotManager = new SnapshotControl();
            try
            {
                CommonData.SnapshotManager.SetIpList(CameraDal.GetCameraAddressLoginPassword(new[] { (ushort)projector.id }));
                // Splitting the log on the error text gives one more piece than there are
                // occurrences, hence Length - 1.
                Func<int> failures = () => { lock (synced) return log.ToString().Split(new[] { "Get snapshot error127.0.0.2" }, StringSplitOptions.None).Length - 1; };
                Assert.IsTrue(WaitFor(() => failures() > 0));
                Thread.Sleep(1000);
                // A full second after the first failure the count is still 1, so the job waited
                // instead of trying again at once.
                Assert.AreEqual(1, failures());
            }
            finally
            {
                CommonData.SnapshotManager.SetIpList(new Dictionary<ushort, ArrayList>());
                // The console writer is restored even if an assert fails.
                Console.SetOut(console);
            }
        }

        [TestMethod]
        public void Hdvc_InviteAndDropShowInTheConferenceInfo()
        {
            ushort id = AddInitialisedDevice((int)DeviceType.Hdvc);

            // The power command with ip_address invites 127.0.0.2. getconfinfo then lists that
            // address with state "1", and with "0" after setdropmember.
            var invite = Send("{\"type\":\"request\",\"command\":\"power\",\"id\":[" + id + "],\"ip_address\":[\"127.0.0.2\"]}");
            Assert.AreEqual("power", invite["command"]);
            Assert.AreEqual("ack", invite["value"]);
            string confInfo = "{\"type\":\"request\",\"command\":\"getconfinfo\",\"id\":[" + id + "]}";
            var state = (Dictionary<string, object>)((ArrayList)Send(confInfo)["address_state"])[0];
            Assert.AreEqual("127.0.0.2", state["ip"]);
            Assert.AreEqual("1", state["state"]);

            Assert.AreEqual("ack", Send("{\"type\":\"request\",\"command\":\"setdropmember\",\"id\":[" + id + "]}")["value"]);
            state = (Dictionary<string, object>)((ArrayList)Send(confInfo)["address_state"])[0];
            Assert.AreEqual("0", state["state"]);
        }
    }
}

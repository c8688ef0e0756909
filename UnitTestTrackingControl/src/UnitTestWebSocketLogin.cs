/*
 * Tests the WebSocket login flow at two levels. Most tests feed JSON text straight into a
 * WebSocketProcess whose RecordingConnection keeps every reply. One test starts a ComWebApp server
 * and talks to it over a real ClientWebSocket, using the Send and Receive helpers. A login request
 * is built from the Login prefix plus a softwareType value. Its effects are read back from the
 * ack, from the notify messages sent after it, and from static CommonValue and WebSocketProcess
 * fields. Those statics and the database are shared by all tests, so every test first calls
 * TestSupport.FreshDatabase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl;
using TrackingControl.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Login, logout, the login gate and the state notifications a client gets.
    /// </summary>
    [TestClass]
    public class UnitTestWebSocketLogin
    {
        /// <summary>
        /// Stops just after the opening quote of the softwareType value: callers append the value,
        /// a closing quote and a brace, so appending true gives "softwareType":"true"}.
        /// </summary>
        private const string Login = "{\"type\":\"request\",\"command\":\"Login\",\"login\":\"Admin\",\"password\":\"Admin\",\"softwareType\":\"";

        /// <summary>
        /// Logs in with the given softwareType and returns the notification of that command sent after the ack.
        /// </summary>
        private static Dictionary<string, object> NotifyAfterLogin(string softwareType, string command)
        {
            // A new connection per call, so Texts holds only this login's replies and the scan
            // cannot pick up a notify from an earlier process.
            var connection = new RecordingConnection();
            var process = new WebSocketProcess(connection);
            process.DoProcess(Login + softwareType + "\"}");
            Assert.IsTrue(process.LoginFlag);
            // The ack must be the first text sent, ahead of every notification.
            Assert.AreEqual("ack", TestSupport.Parse(connection.Texts[0])["value"]);
            // The scan starts at the first text; the ack is skipped by the type check, and the
            // first matching notify wins.
            foreach (string text in connection.Texts)
            {
                var notify = TestSupport.Parse(text);
                if ((string)notify["type"] == "notify" && (string)notify["command"] == command) return notify;
            }
            // Assert.Fail throws, so the null return is never reached.
            Assert.Fail(command + " was not sent");
            return null;
        }

        [TestMethod]
        public void LoginSetsTheUserAndTrackingModeAndSendsApplicationState()
        {
            TestSupport.FreshDatabase();
            // Static and shared; the ApplicationState sent at login is expected to carry this
            // value.
            CommonValue.LicenseCountAvailable = 4;
            var notify = NotifyAfterLogin("true", "ApplicationState");
            Assert.AreEqual(4, notify["license_count_available"]);
            // The softwareType string ends up in a static flag on WebSocketProcess, so it outlives
            // this process.
            Assert.IsTrue(WebSocketProcess.softwareType);
            Assert.AreEqual("Admin", CommonValue.currentUserInfor.login_id);
        }

        [TestMethod]
        public void LoginSendsConnectionStateAndCameraOnlyModeFromFalse()
        {
            TestSupport.FreshDatabase();
            // The list is changed only under CommonValue.lockObj.
            lock (CommonValue.lockObj) { CommonValue.LostCameraIdList.Clear(); CommonValue.LostCameraIdList.Add(3); }
            var notify = NotifyAfterLogin("false", "ConnectionState");
            // Cleared before asserting, so camera 3 does not leak into later tests even when the
            // assert fails.
            lock (CommonValue.lockObj) CommonValue.LostCameraIdList.Clear();
            // Parsed arrays come back as ArrayList, and the element must be a boxed int 3 for
            // CollectionAssert to match.
            CollectionAssert.AreEqual(new object[] { 3 }, ((ArrayList)notify["lost_id_list"]).ToArray());
            Assert.IsFalse(WebSocketProcess.softwareType);
        }

        [TestMethod]
        public void LoginSendsTheCameraList()
        {
            TestSupport.FreshDatabase();
            var connection = new RecordingConnection();
            // A first logged-in session adds one camera; the login below is a second session that
            // must read it from the shared database.
            var process = TestSupport.LoggedIn(connection);
            process.DoProcess("{\"type\":\"request\",\"command\":\"EditCamera\",\"method\":\"add\",\"name\":\"c\",\"ip_address\":\"127.0.0.1\",\"port_no\":80,\"login\":\"a\",\"password\":\"a\",\"zoom\":20,\"height\":1,\"distance\":1}");
            var notify = NotifyAfterLogin("true", "CameraList");
            Assert.AreEqual(1, ((ArrayList)notify["id_list"]).Count);
        }

        [TestMethod]
        public void LoginSendsThePtzccActivationStatus()
        {
            TestSupport.FreshDatabase();
            // A new wrapper instance, so the status sent at login comes from it and not from an
            // object an earlier test left in this static.
            CommonValue.ActivateCheckLib = new CAutoTrackingLib_Wrapper();
            Assert.AreEqual(2, NotifyAfterLogin("true", "PtzccActivationStatus")["status"]);
        }

        [TestMethod]
        public void RequestsAreRefusedBeforeLoginAndAfterLogout()
        {
            TestSupport.FreshDatabase();
            var connection = new RecordingConnection();
            var process = new WebSocketProcess(connection);
            process.DoProcess("{\"type\":\"request\",\"command\":\"GetAdministratorUserCount\"}");
            Assert.AreEqual("nack", connection.Last()["value"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"Login\",\"login\":\"Admin\",\"password\":\"wrong\",\"softwareType\":\"true\"}");
            Assert.AreEqual("nack", connection.Last()["value"]);
            // Two texts in all: each refused request got one nack, and the failed login sent no
            // notifications.
            Assert.AreEqual(2, connection.Texts.Count);
            Assert.IsFalse(process.LoginFlag);

            // Logs in on the same connection, so Last keeps reading its newest reply.
            process = TestSupport.LoggedIn(connection);
            // Even after login, unparsable text and an unknown command are answered with nack.
            process.DoProcess("not json");
            Assert.AreEqual("nack", connection.Last()["value"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"NoSuchCommand\"}");
            Assert.AreEqual("nack", connection.Last()["value"]);
            process.DoProcess("{\"type\":\"request\",\"command\":\"Logout\",\"login\":\"Admin\"}");
            Assert.AreEqual("ack", connection.Last()["value"]);
            // Logout closes the gate again: the request refused before login is refused once more.
            process.DoProcess("{\"type\":\"request\",\"command\":\"GetAdministratorUserCount\"}");
            Assert.AreEqual("nack", connection.Last()["value"]);
        }

        /// <summary>
        /// A real client on the server as Program starts it: after login a request without a command
        /// is answered nack, and it gets the broadcasts of a changed application state and of the
        /// categories an edit changed.
        /// </summary>
        [TestMethod]
        public void ComWebAppBroadcastsStateAndCategoriesToALoggedInClient()
        {
            TestSupport.FreshDatabase();
            // Port 0 lets the system pick a free port; the listener is stopped at once so
            // ComWebApp can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var app = new ComWebApp("ws://0.0.0.0:" + port);
            app.Start();
            var client = new ClientWebSocket();
            try
            {
                client.ConnectAsync(new Uri("ws://127.0.0.1:" + port), CancellationToken.None).Wait(5000);
                Send(client, Login + "true\"}");
                Assert.AreEqual("ack", Receive(client, m => (string)m["command"] == "Login")["value"]);
                Send(client, "{\"type\":\"request\"}");
                // A request without a command is answered with the command field set to the string
                // null.
                Assert.AreEqual("nack", Receive(client, m => (string)m["command"] == "null")["value"]);
                // No request is sent here, only a static value changes; the client waits for
                // ComWebApp to broadcast the new ApplicationState by itself.
                CommonValue.LicenseCountAvailable = 7;
                Receive(client, m => (string)m["command"] == "ApplicationState" && (int)m["license_count_available"] == 7);
                Send(client, "{\"type\":\"request\",\"command\":\"EditCategory\",\"method\":\"add\",\"name\":\"cat\",\"camera_id_list\":[]}");
                Assert.AreEqual("ack", Receive(client, m => (string)m["command"] == "EditCategory")["value"]);
                var categories = (ArrayList)Receive(client, m => (string)m["command"] == "CameraCategory")["category_list"];
                // The new category is expected last in category_list.
                Assert.AreEqual("cat", ((Dictionary<string, object>)categories[categories.Count - 1])["name"]);
            }
            finally
            {
                CommonValue.LicenseCountAvailable = 0;
                client.Abort();
                // Reflection finds every non-public instance field of ComWebApp that holds a
                // System.Timers.Timer and stops it, so its callbacks no longer fire after the
                // test.
                foreach (FieldInfo field in typeof(ComWebApp).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    var timer = field.GetValue(app) as System.Timers.Timer;
                    if (timer != null) timer.Stop();
                }
            }
        }

        internal static void Send(ClientWebSocket client, string json)
        {
            // Sends one text frame marked as the end of the message and blocks up to 5 s.
            client.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text, true, CancellationToken.None).Wait(5000);
        }

        /// <summary>
        /// The next message that matches, skipping others; fails after 15 s.
        /// </summary>
        internal static Dictionary<string, object> Receive(ClientWebSocket client, Func<Dictionary<string, object>, bool> match)
        {
            // The deadline is checked only between messages; a read that starts just before it can
            // still wait 15 s, so a call may take about 30 s.
            DateTime end = DateTime.Now.AddSeconds(15);
            // Reads up to 1 MiB at a time; a longer message comes in several reads, which the
            // inner loop joins.
            var buffer = new byte[1 << 20];
            while (DateTime.Now < end)
            {
                var text = new StringBuilder();
                WebSocketReceiveResult result;
                do
                {
                    var task = client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    Assert.IsTrue(task.Wait(15000), "nothing received");
                    result = task.Result;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                } while (!result.EndOfMessage);
                var message = TestSupport.Parse(text.ToString());
                // A message that does not match is dropped, so later Receive calls cannot see it;
                // calls must ask for messages in the order they are sent.
                if (match(message)) return message;
            }
            Assert.Fail("no matching message");
            return null;
        }
    }
}

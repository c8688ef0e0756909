/*
 * Tests the PTZ camera SDK's click-to-turn, two-point zoom, setting checks and general
 * calibration. Each test gets its own temporary root, so calibration files that one camera writes
 * do not carry into another test. NewCamera applies the address, model, install position and a 768
 * by 432 view that the click calculations need. The first test also drives a stub device over HTTP
 * on a fixed local port: it reads the device's position before the click and sends the computed
 * pan and tilt back, and Degrees turns the raw pan counts into degrees for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using CACSDK;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Stubs;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestCACSDK
    {
        /// <summary>
        /// Fixed local port that the stub camera device listens on and that Ptz sends its HTTP
        /// commands to.
        /// </summary>
        private const int Port = 18581;
        private string root;

        [TestInitialize]
        public void Setup()
        {
            // A unique temporary folder per test, passed to every PTZCamera as its root, so files
            // saved by CaculateForGeneralCalibration start from nothing each time.
            root = Path.Combine(Path.GetTempPath(), "tc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
        }

        /// <summary>
        /// The first model PTZCamera accepts.
        /// </summary>
        private static string Model()
        {
            // Reads the value of the first non-public static field whose name starts with CAMERA_,
            // in the order reflection returns them; GetRawConstantValue works only if that field
            // is a constant.
            return (string)typeof(PTZCamera).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                .First(f => f.Name.StartsWith("CAMERA_")).GetRawConstantValue();
        }

        private PTZCamera NewCamera(ushort id)
        {
            var camera = new PTZCamera(id, root);
            // Each setter returns 0 on success; the view size call returns nothing to check.
            Assert.AreEqual(0u, camera.SetIpAddressOfPTZCamera("127.0.0.1"));
            Assert.AreEqual(0u, camera.setModelNumber(Model()));
            Assert.AreEqual(0u, camera.SetInstallPosition(1));
            camera.SetViewSizeOfPTZCamera(768, 432);
            return camera;
        }

        private static string Ptz(string cmd)
        {
            using (var client = new WebClient())
            {
                // The command goes in as a query value, escaped so that a leading # is not read as
                // a URL fragment; the device's text reply is returned.
                return client.DownloadString("http://127.0.0.1:" + Port + "/cgi-bin/aw_ptz?cmd=" + Uri.EscapeDataString(cmd) + "&res=1");
            }
        }

        private static double Degrees(uint counts)
        {
            // Treats 0x8000 as the centre and 121.35 counts as one degree, so 0x84BE gives 1214 /
            // 121.35 ≈ 10 degrees; counts below 0x8000 come out negative because the cast to int
            // happens before the subtraction.
            return ((int)counts - 0x8000) / 121.35;
        }

        [TestMethod]
        public void ClickPTZCamera_TurnsDeviceTowardsClickedPoint()
        {
            CameraDevice device = CameraDevice.Start("127.0.0.1", Port);
            Ptz("#APC80008000");
            Ptz("#AXZ555");
            // The reply holds pan as four hex digits from index 3 and tilt as four from index 7;
            // the zoom reply holds its hex value from index 2.
            string position = Ptz("#APC");
            uint pan = Convert.ToUInt32(position.Substring(3, 4), 16);
            uint tilt = Convert.ToUInt32(position.Substring(7, 4), 16);
            uint zoom = Convert.ToUInt32(Ptz("#GZ").Substring(2), 16);

            // A click half way to the right edge, on the centre line, at the widest zoom.
            var result = new string[2];
            // The click lands 192 pixels right of the 384 centre of the 768-wide view and on the
            // 216 centre line of the 432 height; the two result strings are then sent to the stub
            // as one new pan/tilt command.
            Assert.AreEqual(0u, NewCamera(1).ClickPTZCamera(pan, tilt, 576, 216, zoom, ref result));
            Ptz("#APC" + result[0] + result[1]);

            // The test expects about −15.3 degrees, within one, for that click. Tilt stays at
            // exactly 0x8000 because the click had no vertical offset.
            Assert.AreEqual(-15.3, Degrees((uint)device.Pan), 1.0);
            Assert.AreEqual(0x8000, device.Tilt);
        }

        [TestMethod]
        public void ClickPTZCamera_RejectsBadZoomAndPointsAndClampsPan()
        {
            PTZCamera camera = NewCamera(1);
            var result = new string[2];
            double zoomValue = 0;

            // A zoom of 0x400 is refused with 0x3502 and the result array comes back null, so a
            // new array is needed before the next call.
            Assert.AreEqual(0x3502u, camera.ClickPTZCamera(0x8000, 0x8000, 384, 216, 0x400, ref result));
            Assert.IsNull(result);
            result = new string[2];
            // A click at x = 0 is refused with 0x3503, and a two-point call with a negative
            // coordinate is refused with 0x3701.
            Assert.AreEqual(0x3503u, camera.ClickPTZCamera(0x8000, 0x8000, 0, 216, 0x555, ref result));
            Assert.AreEqual(0x3701u, camera.ClickPTZCameraTwoPoints(0x8000, 0x8000, -1, 0, 10, 10, 0x555, ref zoomValue, ref result));

            // Already at the pan limit, a click further left stays at the limit.
            result = new string[2];
            // Pan 0xD2F5 is the limit here; x = 100 lies left of the 384 centre, yet the returned
            // pan string is unchanged.
            Assert.AreEqual(0u, camera.ClickPTZCamera(0xD2F5, 0x8000, 100, 216, 0x555, ref result));
            Assert.AreEqual("D2F5", result[0]);
        }

        [TestMethod]
        public void ClickTwoPoints_RejectCentreOutsideTheViewAndZoomBySubViewSize()
        {
            PTZCamera camera = NewCamera(1);
            // The sub view gets the same 768 by 432 size, so both two-point calls below check
            // against the same bounds.
            camera.SetViewSizeOfSubCamera(768, 432);
            var result = new string[2];
            double zoomValue = 0;

            // The centre of the two taps (800, 150) lies right of both views.
            Assert.AreEqual(0x3503u, camera.ClickSubCameraTwoPoints(0x8000, 0x8000, 700, 100, 900, 200, ref zoomValue, ref result));
            // A refused two-point call nulls the result array, just as a refused single click
            // does.
            Assert.IsNull(result);
            result = new string[2];
            Assert.AreEqual(0x3503u, camera.ClickPTZCameraTwoPoints(0x8000, 0x8000, 700, 100, 900, 200, 0x555, ref zoomValue, ref result));
            Assert.IsNull(result);

            // A marker half the sub view wide gives the same zoom whatever the sub view's size.
            result = new string[2];
            // The points span 384 of 768 pixels. After the sub view is halved to 384 by 216,
            // points 96 to 288 again span half its width, so the zoom must match to within 1e-9.
            Assert.AreEqual(0u, camera.ClickSubCameraTwoPoints(0x8000, 0x8000, 192, 108, 576, 324, ref zoomValue, ref result));
            double fullSizeZoom = zoomValue;
            Assert.IsTrue(fullSizeZoom > 0 && fullSizeZoom < 1);
            camera.SetViewSizeOfSubCamera(384, 216);
            Assert.AreEqual(0u, camera.ClickSubCameraTwoPoints(0x8000, 0x8000, 96, 54, 288, 162, ref zoomValue, ref result));
            Assert.AreEqual(fullSizeZoom, zoomValue, 1e-9);
        }

        [TestMethod]
        public void PTZCamera_RejectsBadAddressModelAndInstallPosition()
        {
            var camera = new PTZCamera(1, root);
            // An empty string and an octet above 255 both give 0x3a01; an unknown model gives
            // 0x3101 and install position 0 gives 0x3201.
            Assert.AreEqual(0x3a01u, camera.SetIpAddressOfPTZCamera(""));
            Assert.AreEqual(0x3a01u, camera.SetIpAddressOfPTZCamera("256.0.0.1"));
            Assert.AreEqual(0x3101u, camera.setModelNumber("unknown"));
            Assert.AreEqual(0x3201u, camera.SetInstallPosition(0));
        }

        [TestMethod]
        public void CaculateForGeneralCalibration_CentreShiftsGridAndIsReadBack()
        {
            PTZCamera camera = NewCamera(2);
            // Indices start at zero while the comments number points from 1, so point 13 is index
            // 12; the cross 8, 12, 13, 14, 18 means the points lie in rows of five.
            CalibrationMarketsData markets = camera.GetDataOfGeneralCalibrationAsMarketsData();
            string factoryPan = markets.marketsData[6].panValue;
            // Only the centre point (13) is confirmed, 10 degrees right of the factory centre.
            markets.marketsData[12] = new MarketPointData { isConfirm = true, panValue = "84BE", tiltValue = "8000" };

            // Returns the path of the file it writes, which the next asserts expect to sit
            // directly under root.
            string file = camera.CaculateForGeneralCalibration(markets);

            Assert.AreEqual(root, Path.GetDirectoryName(file));
            Assert.IsTrue(File.Exists(file));
            // A new PTZCamera with the same id and root reads the saved file, so these values come
            // from disk.
            MarketPointData[] saved = new PTZCamera(2, root).GetDataOfGeneralCalibrationAsMarketsData().marketsData;
            Assert.AreEqual("84BE", saved[12].panValue);
            // 0x84BE − 0x8000 = 1214 counts, about 10 degrees, so point 7 (index 6) must move by
            // 1214, give or take 2.
            Assert.AreEqual(1214, Convert.ToInt32(saved[6].panValue, 16) - Convert.ToInt32(factoryPan, 16), 2);

            // The centre cross (8, 12, 13, 14, 18) confirmed with the whole camera shifted 10 degrees
            // in pan and 5 in tilt: the corners move by that shift once.
            MarketPointData[] factory = new PTZCamera(3, root).GetDataOfGeneralCalibrationAsMarketsData().marketsData;
            // Camera id 3 has nothing saved, so it supplies the reference grid. Each cross point
            // is shifted by 1214 counts in pan (10 degrees) and 607 in tilt (5 degrees), then
            // written back as four hex digits.
            foreach (int index in new[] { 7, 11, 12, 13, 17 })
            {
                markets.marketsData[index] = new MarketPointData { isConfirm = true,
                    panValue = (Convert.ToInt32(factory[index].panValue, 16) + 1214).ToString("X4"),
                    tiltValue = (Convert.ToInt32(factory[index].tiltValue, 16) + 607).ToString("X4") };
            }
            camera.CaculateForGeneralCalibration(markets);
            saved = new PTZCamera(2, root).GetDataOfGeneralCalibrationAsMarketsData().marketsData;
            // Indices 6, 8, 16 and 18 are the diagonal neighbours of the centre and none of them
            // is confirmed; each must differ from the reference by the shift once, not twice,
            // within 2 counts.
            foreach (int index in new[] { 6, 8, 16, 18 })
            {
                Assert.AreEqual(1214, Convert.ToInt32(saved[index].panValue, 16) - Convert.ToInt32(factory[index].panValue, 16), 2);
                Assert.AreEqual(607, Convert.ToInt32(saved[index].tiltValue, 16) - Convert.ToInt32(factory[index].tiltValue, 16), 2);
            }
        }
    }
}

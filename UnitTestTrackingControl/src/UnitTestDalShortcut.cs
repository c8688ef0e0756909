/*
 * Tests ShortCutDal and JoystickDal on a fresh database per test. EditShortcut and
 * EditImageCaputreDevice take new values plus an action string and return a tuple. Item1 is the
 * DbOperationResult, and on "get" Item2 holds the stored record. Each "edit…" action writes only
 * the value it names, so the other arguments can be null or 0. Joystick rows map a joystick id
 * string to a camera id and an axis. A lookup of an unknown joystick id answers int.MaxValue
 * twice.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalShortcut
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
        }

        [TestMethod]
        public void EditShortcutStoresKeyboardAndJoystick()
        {
            // Only Item1 is checked here; the keyboard text is read back through "get" below.
            Assert.AreEqual(DbOperationResult.dbOperationSussess, ShortCutDal.EditShortcut("Ctrl+1", null, "editKeyboard").Item1);
            ShortCutDal.EditShortcut(null, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER, "editJoystick");
            var shortcut = ShortCutDal.EditShortcut(null, null, "get");
            Assert.AreEqual("Ctrl+1", shortcut.Item2.keyboard);
            Assert.AreEqual((int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER, shortcut.Item2.joystick);
            // An action string that is not handled answers dbOperationErrorOther.
            Assert.AreEqual(DbOperationResult.dbOperationErrorOther, ShortCutDal.EditShortcut(null, null, "other").Item1);
        }

        [TestMethod]
        public void EditImageCaptureDeviceStoresEachColumn()
        {
            // Each call names one column. The values given for the other parameters are not
            // written, as the reads below show: all four columns keep their own value.
            ShortCutDal.EditImageCaputreDevice("127.0.0.2", null, 0, 0, "editSdiRouterAddress");
            ShortCutDal.EditImageCaputreDevice(null, "cam0", 0, 0, "editUsbVideoDevice");
            ShortCutDal.EditImageCaputreDevice(null, null, 720, 0, "editUsbVideoResolution");
            ShortCutDal.EditImageCaputreDevice(null, null, 0, 30, "editUsbVideoFrameReate");
            var device = ShortCutDal.EditImageCaputreDevice(null, null, 0, 0, "get").Item2;
            Assert.AreEqual("127.0.0.2", device.sdiRouterAddress);
            Assert.AreEqual("cam0", device.usbVideoDevice);
            Assert.AreEqual(720, device.usbVideoResolution);
            Assert.AreEqual(30, device.usbVideoFrameReate);
        }

        [TestMethod]
        public void EditJoystickCameraAddsEditsAndRemoves()
        {
            // The MJoystickCamera is built with axis ZOOMCONTROLLER and joystick id "guid1".
            // JoystickDal answers OK on success.
            Assert.AreEqual(DbOperationResult.OK, JoystickDal.EditJoystickCamera(new MJoystickCamera(null, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER, "pad", "guid1", "1", 1), "add"));
            MJoystickCamera joystick = JoystickDal.GetAllJoystick()[0];
            // The lookup returns the camera id first and the axis second.
            Assert.AreEqual(Tuple.Create(1, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER), JoystickDal.GetCameraIdByJoystickId("guid1"));

            // After CameraId is changed and the row is edited, the lookup shows camera 2 and the
            // axis stays the same.
            joystick.CameraId = 2;
            Assert.AreEqual(DbOperationResult.OK, JoystickDal.EditJoystickCamera(joystick, "edit"));
            Assert.AreEqual(Tuple.Create(2, (int)JoystickDal.JOYSTICK_AXIS.ZOOMCONTROLLER), JoystickDal.GetCameraIdByJoystickId("guid1"));

            Assert.AreEqual(DbOperationResult.OK, JoystickDal.EditJoystickCamera(joystick, "remove"));
            // A second remove answers PRIVILEGE_NOT_FIND. A lookup of the removed id then gives
            // int.MaxValue for both values.
            Assert.AreEqual(DbOperationResult.PRIVILEGE_NOT_FIND, JoystickDal.EditJoystickCamera(joystick, "remove"));
            Assert.AreEqual(Tuple.Create(int.MaxValue, int.MaxValue), JoystickDal.GetCameraIdByJoystickId("guid1"));
        }

        [TestMethod]
        public void JoystickIdsAreCheckedRenamedAndCleared()
        {
            JoystickDal.EditJoystickCamera(new MJoystickCamera(null, 0, "pad", "guid1", "1", 1), "add");
            // For "add", an existing "guid1" counts as already present. For "edit" with third
            // argument "1", the test expects false for the same id.
            Assert.IsTrue(JoystickDal.checkExistRecord("guid1", null, null, "add"));
            Assert.IsFalse(JoystickDal.checkExistRecord("guid1", null, "1", "edit"));

            // Renames the value in the joystick_id column from "guid1" to "guid2", and the row
            // keeps camera 1 under the new id.
            Assert.IsTrue(JoystickDal.updateExistRecord("joystick_id", "guid2", "guid1"));
            Assert.AreEqual(1, JoystickDal.GetCameraIdByJoystickId("guid2").Item1);

            // DeleteJoystickList reports success and leaves no joystick rows.
            Assert.IsTrue(JoystickDal.DeleteJoystickList());
            Assert.AreEqual(0, JoystickDal.GetAllJoystick().Length);
        }
    }
}

/*
 * Tests the start-up data a new database holds, the one-time encryption step run on a database
 * with a plain camera login, and the AESEncryption helper. The encryption test makes its database
 * in a new temporary folder instead of calling FreshDatabase. It runs the step twice, and the
 * version flag keeps the step to a single run.
 */
using System;
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Database;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalVersion
    {
        /// <summary>
        /// What Program reads before it starts the WebSocket server.
        /// </summary>
        [TestMethod]
        public void NewDatabaseHoldsWhatProgramReadsAtStart()
        {
            TestSupport.FreshDatabase();
            // FreshDatabase is expected to leave TrackingControl.db directly under RootPath.
            Assert.IsTrue(File.Exists(Path.Combine(CommonValue.RootPath, "TrackingControl.db")));
            Assert.IsTrue(DatabaseControl.CheckDBVersion());
            Assert.AreEqual(9000, ControlDal.GetControl().port_no);
            Assert.AreEqual("127.0.0.1", ShortCutDal.EditImageCaputreDevice(null, null, 0, 0, "get").Item2.sdiRouterAddress);
            // The seeded shortcut's joystick value is ZOOM_SPEED.
            Assert.AreEqual((int)JoystickDal.JOYSTICK_AXIS.ZOOM_SPEED, ShortCutDal.EditShortcut(null, null, "get").Item2.joystick);
        }

        /// <summary>
        /// The first start's step, as Program runs it, on a database still holding a plain camera login.
        /// </summary>
        [TestMethod]
        public void EncryptionStepRunsOnceAndAddsAdminOnce()
        {
            // The folder is named with a new GUID, so this test shares no database file with any
            // other.
            CommonValue.RootPath = Path.Combine(Path.GetTempPath(), "tc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(CommonValue.RootPath);
            DalData.Sql("insert into m_camera(name, login, password) values('plain', 'cam', 'pw')");
            for (int start = 0; start < 2; start++)
            {
                // The flag reads 0 only on the first pass. SetDBVersionEncryption then makes it 1,
                // so the second pass skips the body.
                if (VersionDal.GetDBVersionEncryption() == 0)
                {
                    CameraDal.UpdataCameraDate();
                    UserDal.UpdateUserDate();
                    VersionDal.SetDBVersionEncryption();
                }
            }
            Assert.AreEqual(1, VersionDal.GetDBVersionEncryption());
            // The camera login written as plain "cam" is still read back as "cam" after the step.
            Assert.AreEqual("cam", CameraDal.GetCameraSetting(1).Login);
            Assert.IsNotNull(UserDal.AuthUser("Admin", "Admin"));
            // Two passes still leave one administrator, so the user step ran once.
            Assert.AreEqual(1, UserDal.GetAdministratorUserCount());
        }

        [TestMethod]
        public void AesIsDeterministicBase64AndRoundTrips()
        {
            string cipher = AESEncryption.AESEncrypt("Admin", AESEncryption.AesKey);
            // The same text encrypted twice gives the same cipher text.
            Assert.AreEqual(cipher, AESEncryption.AESEncrypt("Admin", AESEncryption.AesKey));
            Assert.AreNotEqual("Admin", cipher);
            // Convert.FromBase64String throws on text that is not Base64, which fails the test.
            Convert.FromBase64String(cipher);
            Assert.AreEqual("Admin", AESEncryption.AESDecrypt(cipher, AESEncryption.AesKey));
            // Decrypting an empty string returns an empty string.
            Assert.AreEqual("", AESEncryption.AESDecrypt("", AESEncryption.AesKey));
        }
    }
}

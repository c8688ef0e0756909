using System;
using System.Collections;
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Projector;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;
using TrackingControl.Database.Dal.Projector;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalCamera
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
            // With no logged-in user the DAL returns every camera; a user set here would filter
            // GetAllCameraID, as the per-user test shows.
            CommonValue.currentUserInfor = null;
        }

        [TestMethod]
        public void EditCameraAddStoresTheCameraWithItsPresetRow()
        {
            MCamera camera = DalData.NewCamera("Cam");
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditCamera(camera, "add"));
            // EditCamera writes the new id back into the passed object, and the first camera in a
            // fresh database gets 1.
            Assert.AreEqual(1, camera.id);

            CameraSetting setting = CameraDal.GetCameraSetting(1);
            Assert.IsTrue(setting.Enable);
            Assert.AreEqual("user", setting.Login);
            Assert.AreEqual("pass", setting.Password);
            CollectionAssert.AreEqual(new[] { true, false, true }, setting.AngleMode);
            // The raw login column is not the plain text, yet GetCameraSetting returned user, so
            // the value is stored transformed and restored on read.
            Assert.AreNotEqual("user", DalData.Sql("select login from m_camera"));
            // Adding a camera also creates its preset row, whose map has 100 entries.
            Assert.AreEqual(100, CameraDal.GetPresetMap(1).Count);
        }

        [TestMethod]
        public void EditCameraEditsAndRemovesWithItsLinks()
        {
            MCamera camera = DalData.NewCamera("Cam");
            CameraDal.EditCamera(camera, "add");
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 1 }), "add");

            camera.name = "Renamed";
            camera.port_no = 81;
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditCamera(camera, "edit"));
            Assert.AreEqual("Renamed", CameraDal.GetCameraSetting(1).Name);
            Assert.AreEqual(81, CameraDal.GetCameraSetting(1).PortNo);

            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditCamera(camera, "remove"));
            Assert.AreEqual(0, CameraDal.GetAllCameraID().Length);
            // User category 1 is addressed here as 9 (its id plus eight), and after the removal no
            // camera is linked to it.
            Assert.AreEqual(0, CameraDal.GetCategoryCameraList(9).Length);
            // Editing a camera that no longer exists fails with DB_RESULT_ERROR.
            Assert.AreEqual(DbOperationResult.DB_RESULT_ERROR, CameraDal.EditCamera(camera, "edit"));
        }

        [TestMethod]
        public void GetCameraListPagesAndFiltersByName()
        {
            foreach (string name in new[] { "a", "b", "c" })
            {
                CameraDal.EditCamera(DalData.NewCamera(name), "add");
            }
            // Pages count from 0. With page size 2 the three cameras split into a, b and c, so
            // page 1 holds only c, and its login comes back decoded as user.
            MCamera[] page = CameraDal.GetCameraList(1, null, 2);
            Assert.AreEqual(1, page.Length);
            Assert.AreEqual("c", page[0].name);
            Assert.AreEqual("user", page[0].login);
            Assert.AreEqual("b", CameraDal.GetCameraList(0, "b", 10)[0].name);
        }

        [TestMethod]
        public void CameraIdsFollowTypeCategoryAndAddress()
        {
            CameraDal.EditCamera(DalData.NewCamera("main"), "add");
            MCamera projector = DalData.NewCamera("projector");
            projector.camera_type = (int)DeviceType.Projector;
            projector.ip_address = "127.0.0.2";
            CameraDal.EditCamera(projector, "add");
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 2 }), "add");

            // Built-in category 4 yields only the ordinary camera and 7 only the projector, so
            // these lists follow camera_type. With 1 and 1 as the last two arguments, category 0
            // returns just the second camera.
            CollectionAssert.AreEqual(new ushort[] { 1 }, CameraDal.GetCameraID(4, 10, 0));
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetCameraID(0, 1, 1));
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetCategoryCameraList(7));
            // The user category created above, stored as id 1, is queried as 9 and holds the
            // projector.
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetCameraID(9, 10, 0));
            Assert.AreEqual("projector", CameraDal.GetCameraIDAndName(1)[0].name);
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetAllCameraIdByIpAddress("127.0.0.2"));
            Assert.AreEqual((ushort?)1, CameraDal.GetSelectCameraIdByIpAddressAndPort("127.0.0.1", "80"));
            CollectionAssert.AreEqual(new ushort[] { 1 }, CameraDal.GetAllCategoryID());
        }

        [TestMethod]
        public void UserOfLevelOneSeesOnlyTheirCameras()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            CameraDal.EditCamera(DalData.NewCamera("b"), "add");
            // The user is limited to camera 2 through camera_id_list; once AuthUser's result is
            // set as the current user, GetAllCameraID returns only that id.
            UserDal.EditUser(new MUser { login_id = "op", login_password = "pw", user_authority_id = 2, camera_id_list = new ushort[] { 2 } }, "add");
            CommonValue.currentUserInfor = UserDal.AuthUser("op", "pw");
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetAllCameraID());
            CommonValue.currentUserInfor = null;
            CollectionAssert.AreEqual(new ushort[] { 1, 2 }, CameraDal.GetAllCameraID());
        }

        [TestMethod]
        public void SetCameraSettingIsReadBack()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            CameraSetting setting = CameraDal.GetCameraSetting(1);
            setting.Detection = "face";
            setting.DisableArea.area_width = 40;
            setting.DetectArea = new[] { 10, 200 };
            setting.SceneFileName = "scene";
            // Detection, disable area width, detect area and scene file name are all written in
            // one call and must all read back.
            CameraDal.SetCameraSetting(1, setting);

            CameraSetting read = CameraDal.GetCameraSetting(1);
            Assert.AreEqual("face", read.Detection);
            Assert.AreEqual(40, read.DisableArea.area_width);
            CollectionAssert.AreEqual(new[] { 10, 200 }, read.DetectArea);
            Assert.AreEqual("scene", read.SceneFileName);
        }

        [TestMethod]
        public void GetCameraAddressLoginPasswordDecrypts()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            ArrayList entry = CameraDal.GetCameraAddressLoginPassword(new ushort[] { 1 })[1];
            // The result is keyed by camera id; the entry holds address, port, the decoded login
            // and password, and the two further values shown.
            CollectionAssert.AreEqual(new object[] { "127.0.0.1", "80", "user", "pass", "0", "" }, entry);
        }

        [TestMethod]
        public void PresetsAreEditedRenamedAndDeleted()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditPreset(1, "abc", "1", "EditPreset", "Front"));
            // A stored preset is the name's length, an asterisk, the name and then the data: Front
            // has 5 letters, giving 5*Front followed by abc.
            Assert.AreEqual("5*Frontabc", CameraDal.GetPreset(1, "1"));
            // Data one character over 4 MiB (4 × 1024 × 1024 + 1) is refused with
            // DB_RESULT_INVALID_DATA, and the stored preset stays as it was.
            Assert.AreEqual(DbOperationResult.DB_RESULT_INVALID_DATA, CameraDal.EditPreset(1, new string('x', 4 * 1024 * 1024 + 1), "1", "EditPreset", "Front"));
            Assert.AreEqual("5*Frontabc", CameraDal.GetPreset(1, "1"));
            // Data written with an empty name and then a rename with null data keep both parts:
            // Rear has 4 letters, giving 4*Rear followed by xyz.
            CameraDal.EditPreset(1, "xyz", "1", "EditPreset", "");
            CameraDal.EditPreset(1, null, "1", "EditPresetName", "Rear");
            Assert.AreEqual("4*Rearxyz", CameraDal.GetPresetByCameraIdAndNum(1, "1"));
            Assert.AreEqual("4*Rearxyz", CameraDal.GetPresetList("1", "1").Item1);
            // The map entry for preset 1 is 1 while the preset is set and 0 after deletion;
            // deleting for a camera that does not exist fails with DB_RESULT_ERROR.
            Assert.AreEqual(1, CameraDal.GetPresetMap(1)[1]);

            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.DeletePreset(1, 1));
            Assert.AreEqual(0, CameraDal.GetPresetMap(1)[1]);
            Assert.AreEqual(DbOperationResult.DB_RESULT_ERROR, CameraDal.DeletePreset(2, 1));
        }

        [TestMethod]
        public void PresetIndexMapIsStored()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.EditPresetIndexMap(1, new ArrayList { 3, 0, 1 }));
            // The order 3, 0, 1 must come back as stored, not sorted.
            CollectionAssert.AreEqual(new ArrayList { 3, 0, 1 }, CameraDal.GetPresetIndexMap(1));
        }

        [TestMethod]
        public void ZoomSpeedStateAndTargetSpeedAreStored()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            Assert.AreEqual(DbOperationResult.DB_RESULT_SUCCESS, CameraDal.SetCameraZoomSpeedState(1, true));
            // The true flag reads back as 1, and the target speed is read raw through SQL, which
            // is why the expected value is the long 7L.
            Assert.AreEqual(1, CameraDal.GetCameraZoomSpeedState(1));
            CameraDal.UpdataTargetSpeedByIndexList(new ushort[] { 1 }, 7);
            Assert.AreEqual(7L, DalData.Sql("select target_speed from m_camera where m_camera_id = 1"));
        }

        [TestMethod]
        public void RpCameraIsReadAndUpdated()
        {
            CollectionAssert.AreEqual(new[] { "127.0.0.1", "80", "10000" }, CameraDal.GetRpCamera());
            CameraDal.updateRpCamera("127.0.0.2", 81, 82);
            CollectionAssert.AreEqual(new[] { "127.0.0.2", "81", "82" }, CameraDal.GetRpCamera());
        }

        [TestMethod]
        public void GetCameraAllListReadsAnotherDatabaseFile()
        {
            CameraDal.EditCamera(DalData.NewCamera("a"), "add");
            // The first database's file path is kept before FreshDatabase moves RootPath to a new,
            // empty folder. With CheckDb and that path, the list is read from the old file
            // instead.
            string other = Path.Combine(CommonValue.RootPath, "TrackingControl.db");
            TestSupport.FreshDatabase();
            Assert.AreEqual(0, CameraDal.GetCameraAllList(0, null, 0, "", null).Length);
            Assert.AreEqual("user", CameraDal.GetCameraAllList(0, null, 0, "CheckDb", other)[0].login);
        }

        [TestMethod]
        public void ImagesSentWithTheCameraAreStoredAsThumbnails()
        {
            MCamera camera = DalData.NewCamera("a");
            camera.thumnail_image = new MThumnailImage(0, "abc");
            CameraDal.EditCamera(camera, "add");
            // The image is stored as thumbnail row 1 linked to the camera, while the camera list
            // leaves its thumbnail text empty; there is no row 2, so null comes back.
            Assert.AreEqual("abc", ProjectorDal.GetThumbnailImage(1).thumnail);
            Assert.AreEqual("1", CameraDal.GetDeviceThumbnailImageId(1).Item1);
            Assert.AreEqual("", CameraDal.GetCameraList(0, null, 10)[0].thumnail_image.thumnail);
            Assert.IsNull(ProjectorDal.GetThumbnailImage(2));
        }
    }
}

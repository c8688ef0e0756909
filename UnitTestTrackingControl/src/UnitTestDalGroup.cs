/*
 * Tests CameraGroupDal, PresetGroupDal and the group setting that CategoryDal stores. Each test
 * starts from a fresh database with one camera "Cam" and one category "Hall" that lists it; groups
 * refer to the category by its id, 1. A group added with a null name gets a generated name. Group
 * positions are stored and read back as three doubles. The last test checks that ClearAllGroupItem
 * empties a category's camera groups, preset groups and preset links in one call, and resets its
 * group color.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalGroup
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
            // The category's camera list { 1 } refers to this camera, which gets id 1 in the fresh
            // database.
            CameraDal.EditCamera(DalData.NewCamera("Cam"), "add");
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 1 }), "add");
        }

        [TestMethod]
        public void EditCameraGroupAddsEditsMovesAndRemoves()
        {
            CameraGroup group;
            // The null name comes back as "Camera Group1". The stored color is "#09375a", not the
            // "red" that was passed in.
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, CameraGroupDal.EditCameraGroup(new CameraGroup(0, null, "red", 0, null, 2, 1, 1), "add", out group));
            Assert.AreEqual("Camera Group1", group.camera_group_name);
            Assert.AreEqual("#09375a", group.camera_group_color);

            group.camera_group_name = "Front";
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, CameraGroupDal.EditCameraGroup(group, "edit", out _));
            // The position is written with its own call and read back unchanged as 1.5, 2, 3.
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, CameraGroupDal.EditCameraGroupPosition(group.camera_group_id, new[] { 1.5, 2, 3 }));
            CameraGroup read = CameraGroupDal.GetAllCameraGroup(1)[0];
            Assert.AreEqual("Front", read.camera_group_name);
            CollectionAssert.AreEqual(new[] { 1.5, 2, 3 }, read.camera_group_position);

            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, CameraGroupDal.EditCameraGroup(group, "remove", out _));
            // Removing the same group a second time answers NOT_EXIST, and the category has no
            // camera groups left.
            Assert.AreEqual(DbOperationResult.NOT_EXIST, CameraGroupDal.EditCameraGroup(group, "remove", out _));
            Assert.AreEqual(0, CameraGroupDal.GetAllCameraGroup(1).Length);
        }

        [TestMethod]
        public void EditPresetGroupAddsEditsWithPresetsAndRemoves()
        {
            // Sets a preset on camera 1. Read back through the group below, it appears as
            // "5*Frontabc".
            CameraDal.EditPreset(1, "abc", "2", "EditPreset", "Front");
            PresetGroup group;
            // PresetGroupDal answers with dbOperationSussess and dbNoRecord, not the
            // EXECUTE_SUCCESS and NOT_EXIST that CameraGroupDal uses.
            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out group));
            Assert.AreEqual("Preset Group1", group.preset_group_name);

            group.preset_group_name = "Stage";
            // The edit takes the group's preset links in the same call. The link to camera 1 is
            // read back below with the camera name "Cam" and the preset text.
            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditPresetGroup(group, "edit", new[] { new PresetGroupPreset(1, 2) }, out group));
            PresetGroup read = PresetGroupDal.GetAllPresetGroup(1)[0];
            Assert.AreEqual("Stage", read.preset_group_name);
            Assert.AreEqual("Cam", read.presetGroupPreset[0].camera_name);
            Assert.AreEqual("5*Frontabc", read.presetGroupPreset[0].preset);

            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditPresetGroup(group, "remove", null, out _));
            Assert.AreEqual(DbOperationResult.dbNoRecord, PresetGroupDal.EditPresetGroup(group, "remove", null, out _));
            // Removing the group leaves no preset links under its id either.
            Assert.AreEqual(0, PresetGroupDal.GetAllPresetByGroupId(1).Length);
        }

        [TestMethod]
        public void EditGroupPresetAndPositionChangeOneRow()
        {
            // Two groups are added, so group ids 1 and 2 both exist.
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            // The link is added with last argument 2 and edited with last argument 1. The test
            // expects group 2's link to carry the edited preset_index of 6.
            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 4), "add", 2));
            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 6), "edit", 1));
            Assert.AreEqual(6, PresetGroupDal.GetAllPresetByGroupId(2)[0].preset_index);
            // Group 1 gets a position. Group id 9 does not exist and answers dbNoRecord, here with
            // a null position.
            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.EditPresetGroupPosition(1, new[] { 4.0, 5, 6 }));
            CollectionAssert.AreEqual(new[] { 4.0, 5, 6 }, PresetGroupDal.GetAllPresetGroup(1)[0].preset_group_position);
            Assert.AreEqual(DbOperationResult.dbNoRecord, PresetGroupDal.EditPresetGroupPosition(9, null));
        }

        [TestMethod]
        public void ClearAllGroupItemResetsTheCategory()
        {
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            // This overload takes the group id and an array, storing two links for group 1 in one
            // call.
            PresetGroupDal.EditGroupPreset(1, new[] { new PresetGroupPreset(1, 1), new PresetGroupPreset(1, 2) });
            CameraGroupDal.EditCameraGroup(new CameraGroup(0, null, null, 0, null, 0, 1, 1), "add", out _);
            // A color other than the default is set first, so the check below can see it reset to
            // "#09375a".
            CategoryDal.SetCategorySetting(1, new PresetGroupSetting("#ffffff", 4, 5, null, null));

            Assert.AreEqual(DbOperationResult.dbOperationSussess, PresetGroupDal.ClearAllGroupItem(1));
            Assert.AreEqual(0, PresetGroupDal.GetAllPresetGroup(1).Length);
            Assert.AreEqual(0, CameraGroupDal.GetAllCameraGroup(1).Length);
            // DalData.Sql returns count(*) as a long, and Assert.AreEqual compares the boxed
            // values, so the expected value must be 0L.
            Assert.AreEqual(0L, DalData.Sql("select count(*) from m_preset_group_preset"));
            Assert.AreEqual("#09375a", CategoryDal.GetCategorySetting(1).group_setting_color);
        }
    }
}

/*
 * Tests category storage against a fresh database in each test. It covers adding, editing and
 * removing categories, refusing duplicate names, listing built-in and user categories, page
 * counts, display settings, and pruning preset groups when a category loses a camera. User
 * categories are stored from id 1 but appear to other calls as id plus eight, so category 1 is
 * queried as 9.
 */
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database;
using TrackingControl.Database.Dal.Camera;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalCategory
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
        }

        [TestMethod]
        public void EditCategoryAddsEditsAndRemovesAndFlagsTheNotification()
        {
            // Cleared first, so the assert after the add shows that EditCategory set the flag
            // itself.
            DatabaseControl.NotifyFlagCameraCategory = false;
            Assert.AreEqual(DbOperationResult.OK, CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 1, 2 }), "add"));
            Assert.IsTrue(DatabaseControl.NotifyFlagCameraCategory);
            // The filter Hal matches Hall, so part of a name is enough.
            MCameraCategory category = CategoryDal.GetCategoryList(0, "Hal", 10)[0];
            CollectionAssert.AreEqual(new[] { 1, 2 }, category.camera_id_list);

            Assert.AreEqual(DbOperationResult.OK, CategoryDal.EditCategory(new MCameraCategory(category.id, "Room", new[] { 2 }), "edit"));
            Assert.AreEqual("Room", CategoryDal.GetCategoryList(0, null, 10)[0].name);
            CollectionAssert.AreEqual(new ushort[] { 2 }, CameraDal.GetCategoryCameraList(9));

            Assert.AreEqual(DbOperationResult.OK, CategoryDal.EditCategory(category, "remove"));
            Assert.AreEqual(0, CategoryDal.GetCategoryList(0, null, 10).Length);
            // Removing the same category a second time reports CAMERA_CATEGORY_NOT_FIND.
            Assert.AreEqual(DbOperationResult.CAMERA_CATEGORY_NOT_FIND, CategoryDal.EditCategory(category, "remove"));
        }

        [TestMethod]
        public void EditCategoryDropsARemovedCameraFromThisViewsPresetGroupsOnly()
        {
            CameraDal.EditCamera(DalData.NewCamera("c1"), "add");
            CameraDal.EditCamera(DalData.NewCamera("c2"), "add");
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 1, 2 }), "add");
            CategoryDal.EditCategory(new MCameraCategory(0, "Room", new[] { 1 }), "add");
            // Group 1 is created with 1 as its last argument and group 2 with 2; group 1 then
            // holds presets of cameras 1 and 2, and group 2 one preset of camera 1.
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 1), "add", null, out _);
            PresetGroupDal.EditPresetGroup(new PresetGroup(0, null, null, 0, null, null, 2), "add", null, out _);
            PresetGroupDal.EditGroupPreset(1, new[] { new PresetGroupPreset(1, 1), new PresetGroupPreset(2, 1) });
            PresetGroupDal.EditGroupPreset(2, new[] { new PresetGroupPreset(1, 2) });

            // Dropping camera 1 from category 1 removes its preset from group 1 but leaves group
            // 2, created with 2, as it was.
            Assert.AreEqual(DbOperationResult.OK, CategoryDal.EditCategory(new MCameraCategory(1, "Hall", new[] { 2 }), "edit"));
            CollectionAssert.AreEqual(new ushort[] { 2 }, PresetGroupDal.GetAllPresetByGroupId(1).Select(p => p.camera_id).ToArray());
            CollectionAssert.AreEqual(new ushort[] { 1 }, PresetGroupDal.GetAllPresetByGroupId(2).Select(p => p.camera_id).ToArray());
        }

        [TestMethod]
        public void EditCategoryRefusesADuplicateName()
        {
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new int[0]), "add");
            // Adding a second category named Hall returns CAMERA_CATEGORY_EXIST.
            Assert.AreEqual(DbOperationResult.CAMERA_CATEGORY_EXIST, CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new int[0]), "add"));
        }

        [TestMethod]
        public void GetAllCategoryListsBuiltInsThenUserCategoriesPlusEight()
        {
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new int[0]), "add");
            CameraCategory[] categories = CategoryDal.GetAllCategory();
            // The built-ins 0, 4, 5 and 6 come first, then the user category Hall, stored as id 1
            // and listed as 9.
            CollectionAssert.AreEqual(new ushort[] { 0, 4, 5, 6, 9 }, categories.Select(c => c.id).ToArray());
            Assert.AreEqual("Hall", categories[4].name);
        }

        [TestMethod]
        public void GetCameraCategoryPageNumRoundsUp()
        {
            for (int i = 0; i < 3; i++)
            {
                CameraDal.EditCamera(DalData.NewCamera("c" + i), "add");
            }
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new[] { 1 }), "add");
            // Category 4 holds all three cameras, so 3 cameras on pages of 2 round up to 2 pages;
            // category 9 holds one camera, giving 1 page.
            Assert.AreEqual(2, CategoryDal.GetCameraCategoryPageNum(4, 2));
            Assert.AreEqual(1, CategoryDal.GetCameraCategoryPageNum(9, 2));
        }

        [TestMethod]
        public void CategorySettingStoresColourSizesAndBackground()
        {
            CategoryDal.EditCategory(new MCameraCategory(0, "Hall", new int[0]), "add");
            Assert.AreEqual(DbOperationResult.OK, CategoryDal.SetCategorySetting(1, new PresetGroupSetting("#ffffff", 4, 5, null, null)));
            // The second call passes a null colour and zero sizes, yet the read-back still shows
            // the first call's colour and camera size 5 next to the new background image.
            Assert.AreEqual(DbOperationResult.OK, CategoryDal.SetCategorySetting(1, new PresetGroupSetting(null, 0, 0, "image", "path.png")));
            PresetGroupSetting setting = CategoryDal.GetCategorySetting(1);
            Assert.AreEqual("#ffffff", setting.group_setting_color);
            Assert.AreEqual(5, setting.group_setting_camera_size);
            Assert.AreEqual("image", setting.group_backgroud_image);
        }
    }
}

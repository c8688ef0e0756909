using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Camera;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Each test runs on a fresh database with group-preset rows 1 (index 5) and 3 in group 1.
    /// </summary>
    [TestClass]
    public class UnitTestGroupPreset
    {
        [TestInitialize]
        public void Init()
        {
            DalData.Standard();
        }

        [TestMethod]
        public void TestAddGroupPreset()
        {
            // On add the last argument is the group; add is refused when a row with that id exists.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 1), "add", 2), DbOperationResult.SUCCESS);
        }

        [TestMethod]
        public void TestEditGroupPreset()
        {
            // Sets row 1 to preset index 5, the value DalData.Standard gave it.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 5), "edit", 1), DbOperationResult.SUCCESS);
        }

        [TestMethod]
        public void TestGetAllPresetByGroupId()
        {
            // Expects group 1's first row to have preset index 5.
            PresetGroupPreset[] presetGroupPresetArray = PresetGroupDal.GetAllPresetByGroupId(1);
            Assert.IsTrue(presetGroupPresetArray.Length > 0);
            Assert.AreEqual(presetGroupPresetArray[0].preset_index, 5);
        }

        [TestMethod]
        public void TestDeleteGroupPreset()
        {
            // Removes row 3, so it succeeds only while a row with that id exists.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 1), "remove", 3), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Passes group 1 with a whole array of rows rather than one row and an action string.
        /// </summary>
        [TestMethod]
        public void TestReplaceGroupPresetList()
        {
            PresetGroupPreset[] presetGroupPresetArray = new PresetGroupPreset[]
            {
                new PresetGroupPreset(1, 1),
                new PresetGroupPreset(1, 2),
                new PresetGroupPreset(1, 3)
            };
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(1, presetGroupPresetArray), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Same call as the list test, with indexes 5 to 7, the ones DalData.Standard gave group 1.
        /// </summary>
        [TestMethod]
        public void TestReplaceGroupPresetListWithStandardIndexes()
        {
            PresetGroupPreset[] presetGroupPresetArray = new PresetGroupPreset[]
            {
                new PresetGroupPreset(1, 5),
                new PresetGroupPreset(1, 6),
                new PresetGroupPreset(1, 7)
            };
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(1, presetGroupPresetArray), DbOperationResult.SUCCESS);
        }
    }
}

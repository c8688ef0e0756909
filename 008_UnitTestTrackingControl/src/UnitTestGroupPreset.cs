using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Camera;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// These tests change shared rows and assume fixed ids, so they depend on the data left by
    /// earlier runs.
    /// </summary>
    [TestClass]
    public class UnitTestGroupPreset
    {
        [TestMethod]
        public void TestAddGroupPreset()
        {
            // An id of 0 is passed for a new row with the "add" action.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(0, 1, 1, 1), "add"), DbOperationResult.SUCCESS);
        }

        [TestMethod]
        public void TestEditGroupPreset()
        {
            // Sets row 1 to preset index 5, which the listing test then expects to read back.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(1, 1, 1, 5), "edit"), DbOperationResult.SUCCESS);
        }

        [TestMethod]
        public void TestGetAllPresetByGroupId()
        {
            // Expects group 1's first row to have preset index 5, which holds only after the edit
            // test has run.
            PresetGroupPreset[] presetGroupPresetArray = PresetGroupDal.GetAllPresetByGroupId(1);
            Assert.IsTrue(presetGroupPresetArray.Length > 0);
            Assert.AreEqual(presetGroupPresetArray[0].m_preset_index, 5);
        }

        [TestMethod]
        public void TestDeleteGroupPreset()
        {
            // Removes row 3, so it succeeds only while a row with that id exists.
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(new PresetGroupPreset(3, 1, 1, 1), "remove"), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Passes group 1 with a whole array of rows rather than one row and an action string.
        /// </summary>
        [TestMethod]
        public void TestAddGroupPreset2()
        {
            PresetGroupPreset[] presetGroupPresetArray = new PresetGroupPreset[]
            {
                new PresetGroupPreset(0 ,1, 1, 1),
                new PresetGroupPreset(0 ,1, 1, 2),
                new PresetGroupPreset(0 ,1, 1, 3)
            };
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(1, presetGroupPresetArray), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Same call as the add test, with indexes 5 to 7 and every row id still 0.
        /// </summary>
        [TestMethod]
        public void TestEditGroupPreset2()
        {
            PresetGroupPreset[] presetGroupPresetArray = new PresetGroupPreset[]
            {
                new PresetGroupPreset(0 ,1, 1, 5),
                new PresetGroupPreset(0 ,1, 1, 6),
                new PresetGroupPreset(0 ,1, 1, 7)
            };
            Assert.AreEqual(PresetGroupDal.EditGroupPreset(1, presetGroupPresetArray), DbOperationResult.SUCCESS);
        }
    }
}

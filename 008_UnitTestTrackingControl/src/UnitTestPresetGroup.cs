using System;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Camera;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Database.Dal.Common;
using System.Drawing;
using TrackingControl.Common.Helper;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Each test loads thumbinal.png from the working directory (written by DalData.Standard) and sends
    /// it as Base64.
    /// </summary>
    [TestClass]
    public class UnitTestPresetGroup
    {
        [TestInitialize]
        public void Init()
        {
            DalData.Standard();
        }

        [TestMethod]
        public void TestAddPresetGroup()
        {
            string m_preset_group_name = "Group1";
            string m_preset_group_frame = "rgb(192, 0, 0)";
            ushort m_preset_group_count = 3;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbinal.png"));
            string thumbinalBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            image.Dispose();
            ushort m_preset_group_pattern = 1;
            // A new double array is all zeros, so three zero intervals go with a count of 3.
            double[] m_preset_group_interval = new double[3];
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(0, m_preset_group_name, m_preset_group_frame, m_preset_group_count, m_preset_group_interval, thumbinalBase64, m_preset_group_pattern), "add", null, out _), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Edits group 2 to a count of 4 while giving only three intervals, all 5.
        /// </summary>
        [TestMethod]
        public void TestEditPresetGroup()
        {
            string m_preset_group_name = "Group1";
            string m_preset_group_frame = "rgb(192, 0, 0)";
            ushort m_preset_group_count = 4;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbinal.png"));
            string thumbinalBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            image.Dispose();
            ushort m_preset_group_pattern = 1;
            double[] m_preset_group_interval = new double[3] { 5, 5, 5 };
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(2, m_preset_group_name, m_preset_group_frame, m_preset_group_count, m_preset_group_interval, thumbinalBase64, m_preset_group_pattern), "edit", null, out _), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Expects the first group returned for argument 1 to be named "Group1".
        /// </summary>
        [TestMethod]
        public void TestGetAllPresetGroup()
        {
            PresetGroup[] presetGroupArray = PresetGroupDal.GetAllPresetGroup(1);
            Assert.IsTrue(presetGroupArray.Length > 0);
            Assert.AreEqual(presetGroupArray[0].preset_group_name, "Group1");
        }

        /// <summary>
        /// Removes group 1 through the edit call, so the other fields are also filled in, here a
        /// count of 4 with only two intervals.
        /// </summary>
        [TestMethod]
        public void TestDeletePresetGroup()
        {
            string m_preset_group_name = "Group1";
            string m_preset_group_frame = "rgb(192, 0, 0)";
            ushort m_preset_group_count = 4;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbinal.png"));
            string thumbinalBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            image.Dispose();
            ushort m_preset_group_pattern = 1;
            double[] m_preset_group_interval = new double[2] { 5, 5 };
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(1, m_preset_group_name, m_preset_group_frame, m_preset_group_count, m_preset_group_interval, thumbinalBase64, m_preset_group_pattern), "remove", null, out _), DbOperationResult.SUCCESS);
        }
    }
}

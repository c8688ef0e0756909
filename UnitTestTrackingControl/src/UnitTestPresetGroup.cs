/*
 * Exercises the preset-group data layer by adding, editing, listing and removing groups against
 * the standard data set that Init reloads before every test. Each writing test builds a
 * PresetGroup from name, colour, size, position, Base64 thumbnail and category id. It passes that
 * group to EditPresetGroup with an action string, null and a discarded out value, and expects
 * SUCCESS. The read test checks the groups returned for 1.
 */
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
    /// Each test that writes a group loads thumbnail.png from the working directory (written by
    /// DalData.Standard) and sends it as Base64.
    /// </summary>
    [TestClass]
    public class UnitTestPresetGroup
    {
        [TestInitialize]
        public void Init()
        {
            // Reloading before each test keeps results independent of run order, since add, edit
            // and remove all change the shared database.
            DalData.Standard();
        }

        [TestMethod]
        public void TestAddPresetGroup()
        {
            string name = "Group1";
            // Colour travels as a CSS-style rgb() string, not as a Color value.
            string color = "rgb(192, 0, 0)";
            ushort size = 3;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbnail.png"));
            string thumbnailBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            // The image is disposed right after encoding, which releases the file lock
            // Image.FromFile holds so the next test can load thumbnail.png again.
            image.Dispose();
            ushort categoryId = 1;
            // A new double array is all zeros: position (0, 0, 0).
            double[] position = new double[3];
            // The id is 0 and the action is "add"; the out value is discarded, so only the
            // returned status is checked.
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(0, name, color, size, position, thumbnailBase64, categoryId), "add", null, out _), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Edits group 2 to position (5, 5, 5); the size 4 is not stored.
        /// </summary>
        [TestMethod]
        public void TestEditPresetGroup()
        {
            string name = "Group1";
            string color = "rgb(192, 0, 0)";
            ushort size = 4;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbnail.png"));
            string thumbnailBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            image.Dispose();
            ushort categoryId = 1;
            double[] position = new double[3] { 5, 5, 5 };
            // Id 2 selects the group to change under the "edit" action.
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(2, name, color, size, position, thumbnailBase64, categoryId), "edit", null, out _), DbOperationResult.SUCCESS);
        }

        [TestMethod]
        public void TestGetAllPresetGroup()
        {
            PresetGroup[] presetGroupArray = PresetGroupDal.GetAllPresetGroup(1);
            // The second assertion would throw on an empty array, so the length is checked first
            // to give a clearer failure.
            Assert.IsTrue(presetGroupArray.Length > 0);
            Assert.AreEqual(presetGroupArray[0].preset_group_name, "Group1");
        }

        /// <summary>
        /// Removes group 1 through the edit call, so the other fields are also filled in, here a
        /// two-value position.
        /// </summary>
        [TestMethod]
        public void TestDeletePresetGroup()
        {
            string name = "Group1";
            string color = "rgb(192, 0, 0)";
            ushort size = 4;
            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "thumbnail.png"));
            string thumbnailBase64 = CommonHelper.ImgToBase64String((Bitmap)image);
            image.Dispose();
            ushort categoryId = 1;
            double[] position = new double[2] { 5, 5 };
            Assert.AreEqual(PresetGroupDal.EditPresetGroup(new PresetGroup(1, name, color, size, position, thumbnailBase64, categoryId), "remove", null, out _), DbOperationResult.SUCCESS);
        }
    }
}

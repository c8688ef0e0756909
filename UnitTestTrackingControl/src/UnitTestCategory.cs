using System;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Camera;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Database.Dal.Common;
using System.Drawing;
using TrackingControl.Common.Helper;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestCategory
    {
        [TestInitialize]
        public void Init()
        {
            DalData.Standard();
        }

        /// <summary>
        /// Reads background.png from the working directory (written by DalData.Standard).
        /// </summary>
        [TestMethod]
        public void TestSetCategoryBackgroundImage()
        {
            Bitmap bitmap = (Bitmap)Bitmap.FromFile(System.IO.Path.Combine(Environment.CurrentDirectory, "background.png"));
            string base64 = CommonHelper.ImgToBase64String(bitmap);
            bitmap.Dispose();
            Assert.AreEqual(CategoryDal.SetCategorySetting(1, new PresetGroupSetting(null, 0, 0, base64, "background.png")), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Only checks for a non-null result, so it passes once category 1 exists.
        /// </summary>
        [TestMethod]
        public void TestGetCategorySetting()
        {
            Assert.IsNotNull(CategoryDal.GetCategorySetting(1));
        }
    }
}

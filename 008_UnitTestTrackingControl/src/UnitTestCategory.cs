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
        /// <summary>
        /// Reads background.png from the working directory, so the file must be copied next to the
        /// test output.
        /// </summary>
        [TestMethod]
        public void TestSetCategoryBackgroundImage()
        {
            Bitmap bitmap = (Bitmap)Bitmap.FromFile(Environment.CurrentDirectory + "\\background.png");
            string base64 = CommonHelper.ImgToBase64String(bitmap);
            Assert.AreEqual(CategoryDal.SetCategoryBackgroundImage(1, base64), DbOperationResult.SUCCESS);
        }

        /// <summary>
        /// Only checks for a non-null result, so it passes only after category 1 has a background
        /// image stored.
        /// </summary>
        [TestMethod]
        public void TestGetCategoryBackgroundImage()
        {
            Assert.IsNotNull(CategoryDal.GetCategoryBackgroundImage(1));
        }
    }
}

/*
 * Checks that the camera data layer finds preset "1" for camera 1. Init resets the standard data
 * set before each test, so the lookup never depends on what other tests changed.
 */
using TrackingControl.Database.Dal.Common;
using TrackingControl.Database.Dal.Camera;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common;
using TrackingControl.Common.Helper;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Runs on a fresh database where camera 1 has a preset numbered "1".
    /// </summary>
    [TestClass]
    public class UnitTestCamera
    {
        [TestInitialize]
        public void Init()
        {
            DalData.Standard();
        }

        [TestMethod]
        public void TestGetPresetByCameraIdAndNum()
        {
            // Any exception from the lookup is caught and becomes a plain assertion failure, so
            // the test fails instead of erroring.
            try
            {
                Assert.IsNotNull(CameraDal.GetPresetByCameraIdAndNum(1, "1"));
            }
            catch { Assert.IsTrue(false); }
        }
    }
}

using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalControl
    {
        [TestInitialize]
        public void Init()
        {
            // TestInitialize runs this before every test, so each test starts from the seeded row
            // alone.
            TestSupport.FreshDatabase();
        }

        [TestMethod]
        public void GetControlReadsTheLocalServer()
        {
            MControl control = ControlDal.GetControl();
            Assert.AreEqual("127.0.0.1", control.host_name);
            Assert.AreEqual(9000, control.port_no);
        }

        [TestMethod]
        public void EditControlAddsEditsAndRemoves()
        {
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, ControlDal.EditControl(new MControl(0, "10.0.0.2", 9100, "second"), "add"));
            // Page 1 with a page size of 1 skips the seeded row, so with two rows this is the row
            // just added.
            MControl control = ControlDal.GetControlList(1, null, 1)[0];
            Assert.AreEqual("10.0.0.2", control.host_name);

            control.port_no = 9200;
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, ControlDal.EditControl(control, "edit"));
            // The filter "10.0.0" finds the edited row by part of its host, now with port 9200.
            Assert.AreEqual(9200, ControlDal.GetControlList(0, "10.0.0", 10)[0].port_no);

            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, ControlDal.EditControl(control, "remove"));
            // Only the seeded row is left. Removing the same row a second time answers NOT_EXIST
            // instead of success.
            Assert.AreEqual(1, ControlDal.GetControlList(0, null, 10).Length);
            Assert.AreEqual(DbOperationResult.NOT_EXIST, ControlDal.EditControl(control, "remove"));
        }

        [TestMethod]
        public void EditControlRefusesADuplicateHost()
        {
            // An add that reuses the seeded host is refused with CROSS_ALREADY_EXIST and stores
            // nothing.
            Assert.AreEqual(DbOperationResult.CROSS_ALREADY_EXIST, ControlDal.EditControl(new MControl(0, "127.0.0.1", 9100, ""), "add"));
            Assert.AreEqual(1, ControlDal.GetControlList(0, null, 10).Length);

            ControlDal.EditControl(new MControl(0, "10.0.0.2", 9100, "second"), "add");
            // Editing row 2 to take the seeded host is refused too, and the read below shows its
            // stored host did not change.
            Assert.AreEqual(DbOperationResult.CROSS_ALREADY_EXIST, ControlDal.EditControl(new MControl(2, "127.0.0.1", 9200, "second"), "edit"));
            Assert.AreEqual("10.0.0.2", ControlDal.GetControlList(1, null, 1)[0].host_name);
        }

        [TestMethod]
        public void StepOperationIsStored()
        {
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, ControlDal.SetStepOperation(0, 1));
            Assert.AreEqual(DbOperationResult.EXECUTE_SUCCESS, ControlDal.SetStepOperation(1, 2));
            // Calls with first argument 0 and then 1 are read back as { 1, 2 }, in that order.
            CollectionAssert.AreEqual(new[] { 1, 2 }, ControlDal.GetStepOperation());
        }
    }
}

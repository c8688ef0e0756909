/*
 * Tests FaceRecognitionDal and SceneFileDal on a fresh database per test. EditFaceRecognition
 * writes face rows with an add, edit or remove action, and they are read back by id or as a
 * filtered, paged list. Contents that are too large answer SIZE_OVER, and an unreachable database
 * answers FAILED; in both cases nothing is written. Scene files are keyed by name, so setting an
 * existing name replaces its contents.
 */
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Camera;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalFace
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
        }

        [TestMethod]
        public void EditFaceRecognitionAddsEditsAndRemoves()
        {
            Assert.AreEqual(DbOperationResult.SUCCESS, FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(0, "Ann", "face1"), "add"));
            // The add gives the new row id 1, and this edit changes both its name and its
            // contents.
            Assert.AreEqual(DbOperationResult.SUCCESS, FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(1, "Bob", "face2"), "edit"));
            MFaceRecognition face = FaceRecognitionDal.GetFaceRecognition(1);
            Assert.AreEqual("Bob", face.target_name);
            Assert.AreEqual("face2", face.face_contents);

            Assert.AreEqual(DbOperationResult.SUCCESS, FaceRecognitionDal.EditFaceRecognition(face, "remove"));
            Assert.IsNull(FaceRecognitionDal.GetFaceRecognition(1));
            // After the remove, GetFaceRecognition returns null and an edit of the same id answers
            // NOT_EXIST.
            Assert.AreEqual(DbOperationResult.NOT_EXIST, FaceRecognitionDal.EditFaceRecognition(face, "edit"));
        }

        [TestMethod]
        public void EditFaceRecognitionStoresNothingTooLargeOrWithoutADatabase()
        {
            // One character over 4 MiB: 4 * 1024 * 1024 = 4194304, plus 1 gives 4194305. Both the
            // add and the edit below expect SIZE_OVER for it.
            string big = new string('x', 4 * 1024 * 1024 + 1);
            FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(0, "Ann", "face1"), "add");
            Assert.AreEqual(DbOperationResult.SIZE_OVER, FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(0, "Big", big), "add"));
            Assert.AreEqual(DbOperationResult.SIZE_OVER, FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(1, "Ann", big), "edit"));
            // Neither refused call changed the table, which still holds one row with its first
            // contents.
            Assert.AreEqual(1, FaceRecognitionDal.GetFaceRecognitionList(0, null, 10).Length);
            Assert.AreEqual("face1", FaceRecognitionDal.GetFaceRecognition(1).face_contents);

            // RootPath now points at a "missing" subfolder that this test never creates, and the
            // add there is expected to answer FAILED.
            CommonValue.RootPath = Path.Combine(CommonValue.RootPath, "missing");
            Assert.AreEqual(DbOperationResult.FAILED, FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(0, "Bob", "face2"), "add"));
        }

        [TestMethod]
        public void GetFaceRecognitionListPagesAndFiltersByName()
        {
            foreach (string name in new[] { "Ann", "Bob", "Cid" })
            {
                FaceRecognitionDal.EditFaceRecognition(new MFaceRecognition(0, name, "face"), "add");
            }
            // Three rows with a page size of 2 leave only the third row, "Cid", on page 1.
            MFaceRecognition[] page = FaceRecognitionDal.GetFaceRecognitionList(1, null, 2);
            Assert.AreEqual(1, page.Length);
            Assert.AreEqual("Cid", page[0].target_name);
            // Of the three names, only "Bob" contains "o".
            Assert.AreEqual("Bob", FaceRecognitionDal.GetFaceRecognitionList(0, "o", 10)[0].target_name);
        }

        [TestMethod]
        public void SetSceneFileInsertsThenReplaces()
        {
            // SetSceneFile returns 0 both for a new name and for one that already exists.
            Assert.AreEqual(0, SceneFileDal.SetSceneFile("b", "1"));
            Assert.AreEqual(0, SceneFileDal.SetSceneFile("a", "2"));
            Assert.AreEqual(0, SceneFileDal.SetSceneFile("b", "3"));
            // Names come back as "a", "b", not in the order they were written, and "b" is listed
            // once even though it was set twice.
            CollectionAssert.AreEqual(new[] { "a", "b" }, SceneFileDal.GetAllSceneFile());
            // The raw query shows that the second write to "b" replaced its contents.
            Assert.AreEqual("3", DalData.Sql("select contents from m_scene_file where scene_file_name = 'b'"));
        }
    }
}

/*
 * Tests UserDal on a fresh database whose seeded account is "Admin", with password "Admin" and
 * authority level 0. EditUser takes an MUser and an add, edit or remove action, and stores the
 * user's camera id list with it. A duplicate login answers ErrorSameRecordData, and a missing row
 * answers ErrorNotSameId. The other tests cover paging, authority rows, the administrator count
 * and a per-user position profile string.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Common;

namespace UnitTestTrackingControl
{
    [TestClass]
    public class UnitTestDalUser
    {
        [TestInitialize]
        public void Init()
        {
            TestSupport.FreshDatabase();
        }

        /// <summary>
        /// Builds a user with authority id 2 and password "pw". Because the parameter is params,
        /// callers can list camera ids inline or pass none, which gives an empty array.
        /// </summary>
        private static MUser NewUser(string login, params ushort[] cameras)
        {
            return new MUser { login_id = login, login_password = "pw", user_authority_id = 2, camera_id_list = cameras };
        }

        [TestMethod]
        public void AuthUserChecksLoginAndPassword()
        {
            MUser admin = UserDal.AuthUser("Admin", "Admin");
            Assert.AreEqual("Admin", admin.login_id);
            Assert.AreEqual(0, admin.authority_level);
            // The password check is case-sensitive: "admin" does not match, and AuthUser answers
            // null.
            Assert.IsNull(UserDal.AuthUser("Admin", "admin"));
        }

        [TestMethod]
        public void EditUserAddsEditsAndRemovesWithCameras()
        {
            Assert.AreEqual(DbOperationResult.Success, UserDal.EditUser(NewUser("op", 3, 4), "add"));
            MUser user = UserDal.GetUserList(0, "op", 10)[0];
            CollectionAssert.AreEqual(new ushort[] { 3, 4 }, user.camera_id_list);

            user.login_password = "new";
            // A null camera list on edit is read back as an empty array, so the edit cleared the
            // user's cameras.
            user.camera_id_list = null;
            Assert.AreEqual(DbOperationResult.Success, UserDal.EditUser(user, "edit"));
            Assert.IsNotNull(UserDal.AuthUser("op", "new"));
            Assert.AreEqual(0, UserDal.GetUserList(0, "op", 10)[0].camera_id_list.Length);

            Assert.AreEqual(DbOperationResult.Success, UserDal.EditUser(user, "remove"));
            Assert.IsNull(UserDal.AuthUser("op", "new"));
            // After the remove the login no longer authenticates, and a second remove answers
            // ErrorNotSameId.
            Assert.AreEqual(DbOperationResult.ErrorNotSameId, UserDal.EditUser(user, "remove"));
        }

        [TestMethod]
        public void EditUserRefusesADuplicateLogin()
        {
            // The seeded login "Admin" cannot be added again, and another user cannot be renamed
            // to it.
            Assert.AreEqual(DbOperationResult.ErrorSameRecordData, UserDal.EditUser(NewUser("Admin"), "add"));
            UserDal.EditUser(NewUser("op"), "add");
            MUser user = UserDal.GetUserList(0, "op", 10)[0];
            user.login_id = "Admin";
            Assert.AreEqual(DbOperationResult.ErrorSameRecordData, UserDal.EditUser(user, "edit"));
        }

        [TestMethod]
        public void GetUserListPages()
        {
            UserDal.EditUser(NewUser("u1"), "add");
            UserDal.EditUser(NewUser("u2"), "add");
            // Three rows exist (Admin, u1 and u2), so page 1 with a page size of 2 holds only
            // "u2".
            MUser[] page = UserDal.GetUserList(1, null, 2);
            Assert.AreEqual(1, page.Length);
            Assert.AreEqual("u2", page[0].login_id);
            // The filter "U" matches the lower-case logins u1 and u2, so the match ignores case,
            // and page 1 with a page size of 1 is "u2".
            page = UserDal.GetUserList(1, "U", 1);
            Assert.AreEqual(1, page.Length);
            Assert.AreEqual("u2", page[0].login_id);
        }

        [TestMethod]
        public void AuthoritiesAndAdministratorCount()
        {
            MUserAuthority[] authorities = UserDal.GetAllUserAuthority();
            // The seeded data has two authority rows, the first with id 1, and one administrator,
            // the seeded Admin.
            Assert.AreEqual(2, authorities.Length);
            Assert.AreEqual(1, authorities[0].id);
            Assert.AreEqual(1, UserDal.GetAdministratorUserCount());
        }

        [TestMethod]
        public void UserPositionProfileIsStored()
        {
            // User id 1 is the seeded account. Id 9 does not exist and answers ErrorNotSameId.
            Assert.AreEqual(DbOperationResult.Success, UserDal.EditUserPositionProfile(1, "10,20"));
            Assert.AreEqual("10,20", UserDal.GetUserProfile(1));
            Assert.AreEqual(DbOperationResult.ErrorNotSameId, UserDal.EditUserPositionProfile(9, "1"));
        }
    }
}

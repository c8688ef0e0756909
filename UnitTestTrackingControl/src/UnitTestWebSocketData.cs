/*
 * Drives WebSocketProcess with JSON request text and checks the replies that a RecordingConnection
 * records, for cameras, controls, users, categories, face recognition targets, presets, groups,
 * shortcuts, camera values and activation status. LogIn runs before every test, rebuilding the
 * database and logging in, so each test starts from the same rows. Ask builds the request, hands
 * it to DoProcess and returns the reply that Last yields, which Ack, Nack and Item then read. Some
 * tests also read or write the database or static fields of CommonData, CommonValue and
 * DatabaseControl directly, so that state is shared between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TrackingControl;
using TrackingControl.Common;
using TrackingControl.Control;
using TrackingControl.Database;
using TrackingControl.Database.Dal.Camera;

namespace UnitTestTrackingControl
{
    /// <summary>
    /// Database requests through WebSocketProcess on a fresh database, logged in as Admin.
    /// </summary>
    [TestClass]
    public class UnitTestWebSocketData
    {
        /// <summary>
        /// Receives every reply the process sends; Ask reads the answer to its own request through
        /// Last.
        /// </summary>
        private RecordingConnection connection;
        private WebSocketProcess process;

        /// <summary>
        /// FreshDatabase comes first so that LoggedIn works on the reset data, and a new connection
        /// means replies recorded in an earlier test are not seen.
        /// </summary>
        [TestInitialize]
        public void LogIn()
        {
            TestSupport.FreshDatabase();
            connection = new RecordingConnection();
            process = TestSupport.LoggedIn(connection);
        }

        /// <summary>
        /// Sends a request whose fields are written with single quotes and returns the answer.
        /// </summary>
        private Dictionary<string, object> Ask(string command, string fields = "")
        {
            // Quotes are swapped only after the text is joined, so a field value containing an
            // apostrophe would also become a double quote. For example, Ask("GetUserProfile",
            // "'id':3") sends {"type":"request","command":"GetUserProfile","id":3}, and an empty
            // fields string adds no comma.
            process.DoProcess(("{'type':'request','command':'" + command + "'" + (fields == "" ? "" : "," + fields) + "}").Replace('\'', '"'));
            return connection.Last();
        }

        private static void Ack(Dictionary<string, object> response)
        {
            // The outcome is in the "value" key; if the key is missing, the indexer throws and the
            // test fails as well.
            Assert.AreEqual("ack", response["value"]);
        }

        private static void Nack(Dictionary<string, object> response, string message)
        {
            // A refusal is checked for both its value and its exact message key.
            Assert.AreEqual("nack", response["value"]);
            Assert.AreEqual(message, response["message"]);
        }

        private static Dictionary<string, object> Item(object list, int index)
        {
            // List replies are read as an ArrayList of dictionaries; any other shape fails the
            // cast with InvalidCastException.
            return (Dictionary<string, object>)((ArrayList)list)[index];
        }

        private ushort AddCamera()
        {
            // Adds the camera through a request rather than through the DAL, so the request
            // handling is part of every test that calls this.
            Ack(Ask("EditCamera", "'method':'add','name':'cam','ip_address':'127.0.0.1','port_no':80,'login':'a','password':'a','zoom':20,'height':1,'distance':1"));
            ushort[] ids = CameraDal.GetAllCameraID();
            // Takes the last id from GetAllCameraID as the new camera, which holds as long as that
            // list ends with the camera just added.
            return ids[ids.Length - 1];
        }

        [TestMethod]
        public void CamerasAreAddedListedEditedAndRemoved()
        {
            ushort id = AddCamera();
            // "cam" is the name AddCamera sent, read from the first row of page 0.
            Assert.AreEqual("cam", Item(Ask("GetCamera", "'page':0,'query':'','data_num':10")["data_list"], 0)["name"]);
            Ack(Ask("EditValnoLinCamera", "'method':'edit','id':" + id + ",'name':'renamed','camera_type':0,'ip_address':'127.0.0.1','port_no':80,'login':'a','password':'a','frame':0,'zoom':20,'height':1,'distance':1"));
            // The database file sits under RootPath; the CheckDb request below lists cameras from
            // the file at that path.
            string file = Path.Combine(CommonValue.RootPath, "TrackingControl.db");
            // Reading "renamed" from the file shows that the EditValnoLinCamera edit was written
            // there.
            Assert.AreEqual("renamed", Item(Ask("GetCamera", "'commandFlg':'CheckDb','path':'" + file + "'")["data_list"], 0)["name"]);
            Ack(Ask("EditCamera", "'method':'remove','id':" + id));
            // Once the camera is removed, an edit of the same id is refused with
            // DBC_MSG_EDIT_FAILED.
            Nack(Ask("EditCamera", "'method':'edit','id':" + id + ",'name':'c','ip_address':'127.0.0.1','port_no':80,'login':'a','password':'a'"), "DBC_MSG_EDIT_FAILED");
        }

        [TestMethod]
        public void ControlsAreListedAndEdited()
        {
            // The fresh database already holds exactly one control row.
            Assert.AreEqual(1, ((ArrayList)Ask("GetControl", "'page':0,'query':'','data_num':10")["data_list"]).Count);
            string control = "'method':'add','host_name':'10.0.0.2','port_no':9001,'description':'d'";
            Ack(Ask("EditControl", control));
            // Adding the same host and port a second time is refused; only the value is checked
            // here, not the message.
            Assert.AreEqual("nack", Ask("EditControl", control)["value"]);
            // Removing id 99, which the fresh database does not contain, gives DBC_MSG_NOT_EXIST.
            Nack(Ask("EditControl", "'method':'remove','id':99,'host_name':'x','port_no':1,'description':''"), "DBC_MSG_NOT_EXIST");
        }

        [TestMethod]
        public void UsersAreAddedProfiledAndCounted()
        {
            // The flag is cleared first, so the assert after the add shows that EditUser set it.
            DatabaseControl.NotifyFlagCameraCategory = false;
            string user = "'method':'add','login_id':'op','login_password':'pw','user_authority_id':2,'camera_id_list':[]";
            Ack(Ask("EditUser", user));
            Assert.IsTrue(DatabaseControl.NotifyFlagCameraCategory);
            // The same login id sent again is refused as a duplicate.
            Nack(Ask("EditUser", user), "DBC_MSG_USER_DUPLICATED");
            // Index 1 is used because a user already in the fresh database comes first in the
            // list.
            var op = Item(Ask("GetUser", "'page':0,'query':'','data_num':10")["data_list"], 1);
            Assert.AreEqual("op", op["login_id"]);
            Ack(Ask("EditUserPositionProfile", "'id':" + op["id"] + ",'user_profile':'p1'"));
            Assert.AreEqual("p1", Ask("GetUserProfile", "'id':" + op["id"])["user_profile"]);
            // Adding "op" with authority 2 leaves the administrator count at 1.
            Assert.AreEqual(1, Ask("GetAdministratorUserCount")["count"]);
            Nack(Ask("EditUser", "'method':'edit','id':99,'login_id':'x','login_password':'x','user_authority_id':2,'camera_id_list':[]"), "DBC_MSG_NOT_EXIST");
        }

        [TestMethod]
        public void CategoriesAndCheckedCamerasSelectCameras()
        {
            ushort camera = AddCamera();
            Ack(Ask("EditCategory", "'method':'add','name':'cat','camera_id_list':[" + camera + "]"));
            Nack(Ask("EditCategory", "'method':'add','name':'cat','camera_id_list':[]"), "DBC_MSG_CATEGORY_DUPLICATED");
            // Numbers in parsed replies come back as int, so the id is unboxed as int and the
            // camera id is compared as int.
            int category = (int)Item(Ask("GetCategory", "'page':0,'query':'','data_num':10")["data_list"], 0)["id"];
            // The request uses the category id plus 8 and returns exactly the one camera put in
            // that category.
            CollectionAssert.AreEqual(new object[] { (int)camera }, ((ArrayList)Ask("GetCategoryCameraList", "'category':" + (category + 8))["data_list"]).ToArray());
            Assert.AreEqual("cam", Item(Ask("GetCameraIDAndName", "'category_id':" + category)["data"], 0)["name"]);
            // After CameraCheck is sent with this camera, the list for category 6 holds just that
            // camera.
            Ack(Ask("CameraCheck", "'id_list':[" + camera + "]"));
            CollectionAssert.AreEqual(new object[] { (int)camera }, ((ArrayList)Ask("GetCategoryCameraList", "'category':6")["data_list"]).ToArray());
        }

        [TestMethod]
        public void FaceRecognitionTargetsAreAddedAndListed()
        {
            Ack(Ask("EditFaceRecognition", "'method':'add','target_name':'t','face_contents':'AAAA'"));
            Assert.AreEqual("t", Item(Ask("GetFaceRecognition", "'page':0,'query':'','data_num':10")["data_list"], 0)["target_name"]);
            // Editing a face target id that does not exist is refused with DBC_MSG_NOT_EXIST.
            Nack(Ask("EditFaceRecognition", "'method':'edit','id':99,'target_name':'t','face_contents':'AAAA'"), "DBC_MSG_NOT_EXIST");
        }

        [TestMethod]
        public void PresetsAreSavedAndReadBack()
        {
            ushort camera = AddCamera();
            // Stores preset 2 (from imageId) under the name Front for the listed camera.
            Ack(Ask("EditPreset", "'id':[" + camera + "],'preset':'P','imageId':'2','name':'Front','control':'EditPresetAndName'"));
            // Two different read commands for the same camera and index must return the same
            // stored string.
            Assert.AreEqual("5*FrontP", Ask("GetPreset_", "'id':" + camera + ",'index':2")["presetList"]);
            Assert.AreEqual("5*FrontP", Ask("GetPresetByCameraIdAndNum", "'camera_id':" + camera + ",'preset_index':2")["preset_data"]);
            // After the save, element 2 of the status list is 1.
            Assert.AreEqual(1, ((ArrayList)Ask("GetPresetMap", "'id':" + camera)["presetStatusList"])[2]);
            Ack(Ask("GetPresetIndexMap", "'id':" + camera));
            // A non-numeric index is answered with nack.
            Assert.AreEqual("nack", Ask("GetPreset_", "'id':" + camera + ",'index':'x'")["value"]);
        }

        [TestMethod]
        public void GroupsAreEditedReadAndCleared()
        {
            ushort camera = AddCamera();
            Ack(Ask("EditCategory", "'method':'add','name':'cat','camera_id_list':[]"));
            // The add reply carries the new group, whose id the next lines reuse.
            var group = Ask("EditPresetGroup", "'method':'add','preset_group_size':3,'m_category_id':1");
            Ack(group);
            object groupId = ((Dictionary<string, object>)group["group"])["preset_group_id"];
            // Assigns this camera's preset 4 to the group; GetGroupPreset reads it back below.
            Ack(Ask("EditPresetGroup", "'method':'edit','preset_group_id':" + groupId + ",'preset_group_name':'g','m_category_id':1,'group_preset_data':[{'camera_id':" + camera + ",'preset_index':4}]"));
            Ack(Ask("EditPresetGroupPosition", "'preset_group_id':" + groupId + ",'preset_group_position':[1,2,3]"));
            Assert.AreEqual(4, Item(Ask("GetGroupPreset", "'group_id':" + groupId)["group_preset"], 0)["preset_index"]);
            Ack(Ask("EditCameraGroup", "'method':'add','camera_group_size':2,'camera_group_icon_type':0,'m_camera_id':" + camera + ",'m_category_id':1"));
            // Id 1 refers to the camera group added just above, as the first one in the fresh
            // database.
            Ack(Ask("EditCameraGroupPosition", "'camera_group_id':1,'camera_group_position':[1,2,3]"));
            var setting = Ask("GetGroupSetting", "'category_id':1");
            // One preset group and one camera group are listed for category 1.
            Assert.AreEqual(1, ((ArrayList)setting["group_data"]).Count);
            Assert.AreEqual(1, ((ArrayList)setting["camera_group_data"]).Count);
            Assert.AreEqual("#09375a", ((Dictionary<string, object>)Ask("GetCategorySetting", "'category_id':1")["group_setting"])["group_setting_color"]);
            // ClearAllGroup leaves no preset groups for the category, as the next line checks.
            Ack(Ask("ClearAllGroup", "'category_id':1"));
            Assert.AreEqual(0, ((ArrayList)Ask("GetPresetGroup", "'category_id':1")["group_data"]).Count);
            // Editing group id 99, which does not exist, is answered with nack.
            Assert.AreEqual("nack", Ask("EditPresetGroup", "'method':'edit','preset_group_id':99,'m_category_id':1")["value"]);
        }

        [TestMethod]
        public void ShortcutsCaptureDeviceAndJoysticksAreStored()
        {
            Ack(Ask("EditShortcut", "'method':'editKeyboard','keyboard':'k'"));
            // The "get" method returns the keyboard value stored by the edit above.
            Assert.AreEqual("k", ((Dictionary<string, object>)Ask("EditShortcut", "'method':'get'")["shortcut"])["keyboard"]);
            // A new SdiRouterControl is created before the address edit, and RouterAddress later
            // reads the one router it produced.
            CommonData.SdiRouterControl = new SdiRouterControl();
            Ack(Ask("EditImageCaptureDevice", "'method':'editSdiRouterAddress','sdiRouterAddress':'127.0.0.7'"));
            Assert.AreEqual("127.0.0.7", RouterAddress());
            // Binds joystick p1 to camera 1, so the check below acks for that pair and nacks for
            // p2.
            Ack(Ask("EditCameraJoystick", "'joystickidlist':[{'Id':'1','ZoomControl':0,'JoystickName':'j','JoystickId':'p1','UsbNumber':'1','CameraId':1}]"));
            Ack(Ask("CameraJoystickCheckExistRecord", "'method':'add','joystick_id':'p1','camera_id':1"));
            Assert.AreEqual("nack", Ask("CameraJoystickCheckExistRecord", "'method':'add','joystick_id':'p2','camera_id':1")["value"]);
        }

        [TestMethod]
        public void CameraValuesSceneFilesAndMainImageAreStored()
        {
            ushort camera = AddCamera();
            Ack(Ask("CameraZoomSpeedState", "'cameraList':[" + camera + "],'state':1"));
            Assert.AreEqual(1, Ask("GetCameraZoomSpeedState", "'id':" + camera)["state"]);
            // With nothing set, GetStepOperation reports two zeros.
            CollectionAssert.AreEqual(new object[] { 0, 0 }, ((ArrayList)Ask("GetStepOperation")["state"]).ToArray());
            Ack(Ask("RegisterSceneFile", "'name':'s','content':'c'"));
            // No main image is set yet, so the request is refused.
            Assert.AreEqual("nack", Ask("MainImage", "'id':" + camera)["value"]);
            var conn = DatabaseControl.GetInterance().getConnDB();
            // The update has no where clause, so every camera now points to thumbnail 5.
            DatabaseControl.GetInterance().runSqlNonQuery(conn, "insert into m_thumbnail(m_thumbnail_id, thumnail) values(5, 'IMG');update m_camera set m_main_image_id = 5");
            // The connection is closed before the next request reads the database again.
            conn.Close();
            Assert.AreEqual("IMG", Ask("MainImage", "'id':" + camera)["main_image"]);
        }

        [TestMethod]
        public void PtzccActivationStatusIsAnswered()
        {
            // A new wrapper is set before the request, and the request answers with state 2.
            CommonValue.ActivateCheckLib = new CAutoTrackingLib_Wrapper();
            Assert.AreEqual(2, Ask("GetPtzccActivationStatus")["state"]);
        }

        /// <summary>
        /// The address the SDI router stand-in was initialised with (its only router is the one of
        /// SdiRouterControl.SdiControlLib).
        /// </summary>
        private static string RouterAddress()
        {
            // Reads the static non-public routers dictionary of NativeModule through reflection,
            // because no getter exposes the address.
            var routers = (IDictionary)typeof(SdiRouterControl).Assembly.GetType("NativeModule").GetField("routers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.AreEqual(1, routers.Count);
            // Because the count was asserted to be 1, this loop returns the Ip of that single
            // router.
            foreach (object router in routers.Values) return (string)router.GetType().GetField("Ip").GetValue(router);
            return null;
        }
    }
}

/*
 * Request for command "EditUser" that carries method, id, login_id, login_password,
 * user_authority_id and the int camera ids in camera_id_list.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ユーザー編集要求用クラスです。
    /// </summary>
    public class RequestEditUser : CommandBase
    {
        public string method;
        public object id;
        public string login_id;
        public string login_password;
        public int user_authority_id;
        public int[]  camera_id_list;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditUser()
        {
            type = "request";
            command = "EditUser";
            method = null;
            id = null; ;
            login_id = null;
            login_password = null;
            // user_authority_id defaults to int.MaxValue (2147483647), while the other fields
            // start null.
            user_authority_id = int.MaxValue;
            camera_id_list = null;
        }
    }
}

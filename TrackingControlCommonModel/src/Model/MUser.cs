/*
 * Models a logged-in user. One constructor gives an empty user. The other reads the id, authority
 * id and level from the reader's current row and takes the login and password from the caller. In
 * both, the camera id list starts as null and is filled later through SetCameraID.
 */
using System;
using System.Data.Common;

namespace TrackingControl.Common.Model
{
    /// <summary>
    /// User row joined with its authority level; login_id and login_password hold plain text.
    /// </summary>
    public class MUser
    {
        public int id;
        public string login_id;
        public string login_password;
        public int user_authority_id;
        public int authority_level;
        public ushort[] camera_id_list;

        public MUser()
        {
            id = 0;
            login_id = null;
            login_password = null;
            user_authority_id = 0;
            authority_level = 0;
            camera_id_list = null;
        }

        public MUser(DbDataReader dataReader, string login, string password)
        {
            // Reads the current row, so the caller must already have moved the reader onto a row.
            id = Convert.ToInt32(dataReader["m_user_id"]);
            login_id = login;
            login_password = password;
            user_authority_id = Convert.ToInt32(dataReader["m_user_authority_id"]);
            authority_level = Convert.ToInt32(dataReader["authority_level"]);
            camera_id_list = null;
        }

        public void SetCameraID(ushort[] list)
        {
            // Stores the given array itself, so later changes made by the caller show up here.
            camera_id_list = list;
        }
    }
}

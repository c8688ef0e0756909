/*
 * Reads and writes user accounts in a SQLite database. It covers authentication, paged listing
 * with camera links, add, edit and remove, a one-time credential encryption pass, an administrator
 * count and a window-position profile per user. Each method gets a connection from the
 * DatabaseControl singleton, builds SQL text and runs it through runSql or runSqlNonQuery.
 * login_id and login_password are stored as AESEncrypt output, so lookups by login encrypt the
 * argument before matching, and readers decrypt the columns back. Errors inside the try blocks are
 * logged through CommonHelper.RecLog and reported as null, zero, false or a DbOperationResult
 * value.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data.SQLite;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Common {
    /// <summary>
    /// User class
    /// </summary>
    public class UserDal {
        /// <summary>
        /// Authenticate user
        /// </summary>
        public static MUser AuthUser(
                string login,
                string password) {
            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();
            MUser user = null;
            if (conn == null) {
                return user;
            }

            try {
                // Both values are encrypted before comparison because the columns hold encrypted
                // text, so a match depends on encrypting the same input reproducing the stored
                // value.
                string sql = "select count(*) as count from m_user";
                sql += " where login_id='" + 
                    AESEncryption.AESEncrypt(login, AESEncryption.AesKey) + "'";
                sql += " and login_password='" +
                    AESEncryption.AESEncrypt(password.Replace("'", "''"), AESEncryption.AesKey) +
                    "'";

                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().
                        runSql(conn, sql);

                if (reader != null) {
                    if (reader.Read()) {
                        // A count above zero only confirms that the pair exists. The returned
                        // object comes from GetUser, which reads the row again by login and joins
                        // in its authority level.
                        if (Convert.ToInt32(reader["count"]) > 0) {
                            user = GetUser(login);
                        }
                        else {
                            user = null;
                        }
                    }

                    reader.Close();
                }

            }
            catch (Exception ex) {
                user = null;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.AuthUser:{0}", ex.Message),
                    MessageLevel.Error);
                CommonHelper.RecLog(ex.StackTrace, MessageLevel.Error);
            }
            finally {
                // The connection is closed here whether the query succeeded, found nothing or
                // threw.
                conn.Close();
            }

            return user;


        }

        /// <summary>
        /// Get all user authority information
        /// </summary>

        public static MUserAuthority[] GetAllUserAuthority() {

            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();
            // Rows are collected in an untyped ArrayList and converted to a typed array only after
            // the reader is exhausted.
            ArrayList rec = new ArrayList();
            MUserAuthority[] user_authority = null;
            if (conn == null) {
                return user_authority;
            }

            try {
                string sql = "select * from m_user_authority order by authority_level";
                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().
                        runSql(conn, sql);

                if (reader != null) {

                    while (reader.Read()) {
                        rec.Add(new MUserAuthority(reader));
                    }

                    user_authority =
                        (MUserAuthority[])rec.ToArray(typeof(MUserAuthority));

                    reader.Close();
                }

            }
            catch (Exception ex) {
                user_authority = null;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.GetAllUserAuthority:{0}", ex.Message),
                    MessageLevel.Error);
                CommonHelper.RecLog(ex.StackTrace, MessageLevel.Error);
            }
            finally {
                conn.Close();
            }

            return user_authority;
        }

        /// <summary>
        /// Get a user information
        /// </summary>
        private static MUser GetUser(
                string login_id) {
            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();

            MUser user = null;
            if (conn == null) {
                return user;
            }

            try {
                string sql = "select m_user.*, m_user_authority.authority_level from m_user, m_user_authority";
                sql += " where m_user.login_id='" +
                    AESEncryption.AESEncrypt(login_id, AESEncryption.AesKey) + "'";
                // This join condition pairs each user with its own authority row. Without it,
                // every user would be combined with every authority row.
                sql += " and m_user.m_user_authority_id = m_user_authority.m_user_authority_id";

                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().
                        runSql(conn, sql);

                if (reader != null) {
                    if (reader.Read()) {
                        // Both columns are decrypted here, so MUser receives plaintext credentials
                        // along with the raw reader.
                        string login = AESEncryption.AESDecrypt(reader["login_id"].ToString(), AESEncryption.AesKey);
                        string password = AESEncryption.AESDecrypt(reader["login_password"].ToString(), AESEncryption.AesKey);
                        user = new MUser(reader, login, password);
                    }

                    reader.Close();
                }

            }
            catch (Exception ex) {
                user = null;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.GetUser:{0}", ex.Message),
                    MessageLevel.Error);
                CommonHelper.RecLog(ex.StackTrace, MessageLevel.Error);
            }
            finally {
                conn.Close();
            }

            return user;
        }


        /// <summary>
        /// Get the user list information
        /// </summary>
        public static MUser[] GetUserList(
                ushort page,
                string query,
                ushort dataNum) {
            DbConnection conn = Database.DatabaseControl.GetInterance().getConnDB();

            ArrayList rec = new ArrayList();
            MUser[] users = null;
            if (conn == null) {
                return users;
            }

            try {
                string sql = "select m_user.*, m_user_authority.authority_level from m_user, m_user_authority";
                if (query != null && query != "") {
                    // login_id is stored encrypted, so the search and its paging run on the
                    // decrypted logins below
                    sql += " where m_user.m_user_authority_id = m_user_authority.m_user_authority_id";
                    sql += " order by m_user_id asc";
                }
                else {
                    sql += " where m_user.m_user_authority_id = m_user_authority.m_user_authority_id";
                    sql += " order by m_user_id";
                    // Example: page 2 with dataNum 10 gives limit 10 offset 20, which is the 21st
                    // to 30th rows in m_user_id order.
                    sql += " asc" + " limit " + dataNum.ToString();
                    sql += " offset " + (page * dataNum).ToString();
                }

                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().runSql(conn, sql);

                if (reader != null) {

                    // skip counts the matching logins still to be passed over. It only affects the
                    // query branch, because the condition below tests the query before it touches
                    // skip.
                    int skip = page * dataNum;
                    while (reader.Read()) {
                        string login = AESEncryption.AESDecrypt(reader["login_id"].ToString(), AESEncryption.AesKey);
                        string password = AESEncryption.AESDecrypt(reader["login_password"].ToString(), AESEncryption.AesKey);
                        // The short-circuit order matters. A login that does not contain the query
                        // is dropped before skip is decremented, so only matches count down. The
                        // page-full test is reached only once skip has run out. Example with page
                        // 1, dataNum 2 and matches A, B, C, D, E: A and B are skipped, C and D are
                        // added, and E is dropped because the page is full. The test is an
                        // ordinal, case-insensitive substring search.
                        if (query != null && query != "" &&
                            (login.IndexOf(query, StringComparison.OrdinalIgnoreCase) < 0 || skip-- > 0 || rec.Count >= dataNum)) {
                            continue;
                        }

                        rec.Add(
                         new MUser(
                                reader,
                                login,
                                password));

                    }

                    reader.Close();

                    // A single list is reused for each user's camera ids and emptied after each
                    // user.
                    ArrayList camera_id = new ArrayList();


                    for (int i = 0; i < rec.Count; i++) {
                        MUser item = (MUser)rec[i];
                        // One query runs per user on the page, on the same connection, after the
                        // list reader has been closed. Camera ids come back sorted.
                        sql = "select m_camera_id from m_camera_user";
                        sql += " where m_user_id=" + item.id.ToString();
                        sql += " order by m_camera_id";

                        reader =
                            Database.DatabaseControl.GetInterance().runSql(conn, sql);
                        if (reader != null) {
                            while (reader.Read()) {
                                camera_id.Add(Convert.ToUInt16(reader["m_camera_id"]));
                            }
                            // This only runs when the camera reader is not null. For a user whose
                            // reader is null, SetCameraID is not called.
                            item.SetCameraID(
                                (ushort[])camera_id.ToArray(typeof(ushort)));

                            rec[i] = item;

                            camera_id.Clear();
                            reader.Close();
                        }

                    }

                    users =
                        (MUser[])rec.ToArray(typeof(MUser));
                }

            }
            catch (Exception ex) {
                users = null;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.GetUserList:{0}", ex.Message),
                    MessageLevel.Error);
                CommonHelper.RecLog(ex.StackTrace, MessageLevel.Error);
            }
            finally {
                conn.Close();
            }

            return users;
        }

        /// <summary>
        /// Edit the user information
        /// </summary>
        public static DbOperationResult EditUser(
                MUser request,
                string method) {

            DbConnection conn;
            DbOperationResult ret = DbOperationResult.Failed;

            conn = Database.DatabaseControl.GetInterance().getConnDB();

            string sql = null;
            // A null login_id or login_password becomes the literal text null, which is then
            // encrypted and stored like any other value. Before encryption the password has its
            // quotes doubled, matching AuthUser, so a later login with the same password compares
            // equal.
            string login = request.login_id == null ? "null" : request.login_id;
            string password = request.login_password == null ? "null" :
                request.login_password.Replace("'", "''");
            string authority_id = request.user_authority_id.ToString();



            if (conn != null) {

                if (method == "add") {

                    // same record check
                    if (Database.DatabaseControl.ExistRecord(
                        request.id,
                        "m_user",
                        "login_id",
                        AESEncryption.AESEncrypt(login, AESEncryption.AesKey))) {
                        conn.Close();
                        return DbOperationResult.ErrorSameRecordData;
                    }

                    using (DbTransaction tran = conn.BeginTransaction()) {

                        try {


                            sql = "insert into m_user(login_id, login_password, m_user_authority_id) ";
                            sql += "values('" +
                                AESEncryption.AESEncrypt(login, AESEncryption.AesKey) + "'," +
                                "'" + AESEncryption.AESEncrypt(password, AESEncryption.AesKey) + "'," +
                                authority_id + ")";
                            // get last_insert_id
                            sql += ";select last_insert_rowid() from m_user;";
                            // The insert and the rowid query run as one batch, and the reader sees
                            // the select's result. Only the first row is read, which gives the
                            // m_user_id just assigned on this connection.
                            DbDataReader reader = Database.DatabaseControl.
                                    GetInterance().runSql(conn, sql);

                            // If no row comes back, the transaction is disposed without being
                            // committed and ret stays Failed.
                            if (reader.Read()) {
                                int new_id = Convert.ToInt32(reader[0]);
                                reader.Close();

                                if (request.camera_id_list != null &&
                                    request.camera_id_list.Length > 0) {
                                    // All camera links go in as one multi-row insert. Example: new
                                    // id 5 with cameras 3 and 7 builds values (5,3),(5,7).
                                    sql = "insert into m_camera_user(m_user_id, m_camera_id) values ";

                                    for (int i = 0; i < request.camera_id_list.Length; i++) {
                                        sql += "(" + new_id.ToString() +
                                            "," + request.camera_id_list[i].ToString() + ")";
                                        if (i != request.camera_id_list.Length - 1) {
                                            sql += ",";
                                        }

                                    }

                                    Database.DatabaseControl.GetInterance().
                                        runSqlNonQuery(conn, sql);
                                    ret = DbOperationResult.Success;
                                }
                                else {
                                    ret = DbOperationResult.Success;
                                }

                                tran.Commit();
                            }
                        }
                        catch (Exception ex) {
                            tran.Rollback();
                            ret = DbOperationResult.DbError;
                            CommonHelper.RecLog(
                                String.Format("DatabaseControl.EditUser:{0}", ex.Message),
                                MessageLevel.Error);
                            CommonHelper.RecLog(ex.StackTrace, MessageLevel.Warn);
                        }
                        finally {
                            conn.Close();
                        }

                    }
                }

                else if (method == "edit") {

                    // same record check
                    if (Database.DatabaseControl.ExistRecord(
                        request.id,
                        "m_user",
                        "login_id",
                        AESEncryption.AESEncrypt(login, AESEncryption.AesKey))) {
                        conn.Close();
                        return DbOperationResult.ErrorSameRecordData;
                    }

                    // Editing requires the user id to exist. A missing id returns ErrorNotSameId
                    // without opening a transaction.
                    if (!Database.DatabaseControl.ExistRecord(
                         "m_user",
                         request.id)) {
                        conn.Close();
                        return DbOperationResult.ErrorNotSameId;
                    }

                    using (DbTransaction tran = conn.BeginTransaction()) {
                        try {
                            // edit user
                            sql = "update m_user set ";
                            sql += "login_id='" +
                              AESEncryption.AESEncrypt(login, AESEncryption.AesKey) + "',";
                            sql += "login_password='" +
                                AESEncryption.AESEncrypt(password, AESEncryption.AesKey) + "',";
                            sql += "m_user_authority_id=" + authority_id + " ";
                            // All three columns are always rewritten, so the request must carry
                            // the current login, password and authority even when only one of them
                            // changes.
                            sql += "where m_user_id=" + request.id.ToString();

                            Database.DatabaseControl.GetInterance().
                                runSqlNonQuery(conn, sql);

                            // delete camera_user relation
                            sql = "delete from m_camera_user where m_user_id=" +
                                request.id.ToString();
                            // Links are replaced rather than merged. Every existing link is
                            // deleted and the request's list is then inserted, so a null or empty
                            // list leaves the user with no cameras.
                            Database.DatabaseControl.GetInterance().
                                runSqlNonQuery(conn, sql);

                            // edit m_camera_user
                            if (request.camera_id_list != null &&
                                request.camera_id_list.Length > 0) {
                                sql = "insert into m_camera_user(m_user_id, m_camera_id) values ";

                                for (int i = 0; i < request.camera_id_list.Length; i++) {
                                    sql += "(" + request.id.ToString() +
                                         "," + request.camera_id_list[i].ToString() + ")";
                                    if (i != request.camera_id_list.Length - 1) {
                                        sql += ",";
                                    }

                                }

                                Database.DatabaseControl.GetInterance().
                                            runSqlNonQuery(conn, sql);
                                ret = DbOperationResult.Success;
                            }
                            else {
                                ret = DbOperationResult.Success;
                            }

                            tran.Commit();

                        }
                        catch (Exception ex) {
                            tran.Rollback();
                            ret = DbOperationResult.DbError;
                            CommonHelper.RecLog(
                               String.Format("DatabaseControl.EditUser:{0}", ex.Message),
                               MessageLevel.Error);
                            CommonHelper.RecLog(ex.StackTrace, MessageLevel.Warn);
                        }
                        finally {
                            conn.Close();
                        }

                    }

                }
                else if (method == "remove") {

                    // record existence check
                    if (!Database.DatabaseControl.ExistRecord(
                         "m_user",
                         request.id)) {
                        conn.Close();
                        return DbOperationResult.ErrorNotSameId;
                    }


                    using (DbTransaction tran = conn.BeginTransaction()) {
                        try {

                            // delete camera_user relation
                            sql = "delete from m_camera_user where m_user_id=" +
                                request.id.ToString();
                            // Links are deleted before the user row so that no m_camera_user row
                            // keeps the removed m_user_id. Both deletes commit or roll back
                            // together.
                            Database.DatabaseControl.GetInterance().
                                runSqlNonQuery(conn, sql);

                            // delete user
                            sql = "delete from m_user ";
                            sql += "where m_user_id=" + request.id.ToString();

                            Database.DatabaseControl.GetInterance().
                                runSqlNonQuery(conn, sql);
                            ret = DbOperationResult.Success;

                            tran.Commit();

                        }
                        catch (Exception ex) {
                            tran.Rollback();
                            ret = DbOperationResult.DbError;
                            CommonHelper.RecLog(
                               String.Format("DatabaseControl.EditUser:{0}", ex.Message),
                               MessageLevel.Error);
                            CommonHelper.RecLog(ex.StackTrace, MessageLevel.Warn);
                        }
                        finally {
                            conn.Close();
                        }

                    }
                }



            }
            else {
                // With no connection, ErrorAccessDb is returned whatever method was requested.
                ret = DbOperationResult.ErrorAccessDb;
            }
            if (ret == DbOperationResult.Success) {
                // Only a successful add, edit or remove raises this shared static flag. Other
                // results leave it unchanged.
                Database.DatabaseControl.NotifyFlagCameraCategory = true;
            }
            return ret;

        }

        // function : UpdateUserDate
        // function : Encrypts the stored logins and passwords and adds the Admin account
        public static bool UpdateUserDate() {
            // Expects login_id and login_password to hold plaintext. Each call encrypts whatever
            // the columns currently hold and then inserts another Admin row, so a second call
            // would encrypt already encrypted text.
            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();

            ArrayList rec = new ArrayList();
            if (conn == null) {
                return false;
            }

            try {
                DbDataReader reader =
                    Database.DatabaseControl.GetInterance().
                            runSql(conn, "select m_user_id, login_id, login_password from m_user order by m_user_id");

                // All rows are buffered in rec and the reader is closed before any update runs on
                // the same connection.
                while (reader.Read()) {
                    MUser user = new MUser();
                    user.id = Convert.ToInt32(reader["m_user_id"]);
                    user.login_id = reader["login_id"].ToString();
                    user.login_password = reader["login_password"].ToString();
                    rec.Add(user);
                }

                reader.Close();

                using (SQLiteCommand cmd = (SQLiteCommand)conn.CreateCommand()) {

                    cmd.CommandText = "update m_user set login_id = @login_id , login_password = @login_password" +
                        "  where m_user_id= @m_user_id";

                    // One transaction spans all the row updates, so they are committed together.
                    DbTransaction tran = conn.BeginTransaction();

                    // Parameters are cleared and added again for each user, so one command text
                    // serves every row.
                    foreach (MUser ud in rec) {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@login_id", AESEncryption.AESEncrypt(ud.login_id, AESEncryption.AesKey));
                        cmd.Parameters.AddWithValue("@login_password", AESEncryption.AESEncrypt(ud.login_password, AESEncryption.AesKey));
                        cmd.Parameters.AddWithValue("@m_user_id", ud.id);
                        cmd.ExecuteNonQuery();
                    }
                    // After the commit, the Admin row is inserted outside the transaction with
                    // m_user_authority_id 1. Its login and password are both encrypted from the
                    // same text.
                    tran.Commit();
                }

                //Create the administrator account 
                new SQLiteCommand(
                    "insert into m_user(login_id, login_password, m_user_authority_id) " +
                    "values('" + AESEncryption.AESEncrypt("Admin", AESEncryption.AesKey) + "'," +
                    "'" + AESEncryption.AESEncrypt("Admin", AESEncryption.AesKey) + "'," +
                    "1)",
                (SQLiteConnection)conn)
                    .ExecuteNonQuery();
            }
            catch (Exception ex) {
                // Any failure returns false. If the failure comes before the commit, none of the
                // updates are committed, and the Admin insert only runs after the commit.
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.UpdataUserDate:{0}", ex.Message),
                    MessageLevel.Error);
                return false;
            }
            finally {
                conn.Close();
            }

            return true;

        }
        /// <summary>
        /// Administrator user number check
        /// </summary>
        public static int GetAdministratorUserCount() {
            // Counts users whose m_user_authority_id is 1, the id UpdateUserDate gives the Admin
            // account. A missing connection or an error also yields 0, so 0 alone does not prove
            // that no administrator exists.
            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();


            int administratorUserCount = 0;
            if (conn == null) {
                return administratorUserCount;
            }

            try {
                string sql = "select count(*)  as count from m_user";
                sql += " where m_user_authority_id = '1'";

                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().
                        runSql(conn, sql);

                if (reader != null) {
                    if (reader.Read()) {
                        administratorUserCount = Convert.ToInt32(reader["count"]);
                    }

                    reader.Close();
                }

            }
            catch (Exception ex) {
                administratorUserCount = 0;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.GetUser:{0}", ex.Message),
                    MessageLevel.Error);
            }
            finally {
                conn.Close();
            }

            return administratorUserCount;
        }

        /// <summary>
        /// Returns the window_position text stored for the user id. Null means no connection, no
        /// such user or an error. A database NULL in the column comes back as an empty string,
        /// because DBNull.ToString returns an empty string.
        /// </summary>
        public static string GetUserProfile(ushort id) {
            DbConnection conn = Database.DatabaseControl.
                GetInterance().getConnDB();


            string user_profile = null;
            if (conn == null) {
                return user_profile;
            }

            try {
                string sql = "select window_position from m_user";
                sql += string.Format(" where m_user_id = '{0}'", id);

                DbDataReader reader =
                        Database.DatabaseControl.GetInterance().
                        runSql(conn, sql);

                if (reader != null) {
                    if (reader.Read()) {
                        user_profile = reader["window_position"].ToString();
                    }

                    reader.Close();
                }

            }
            catch (Exception ex) {
                user_profile = null;
                CommonHelper.RecLog(
                    String.Format("DatabaseControl.GetUserProfile:{0}", ex.Message),
                    MessageLevel.Error);
            }
            finally {
                conn.Close();
            }
            return user_profile;

        }

        /// <summary>
        /// Stores user_profile in window_position for an existing user. A missing id returns
        /// ErrorNotSameId without opening a transaction, and no connection returns ErrorAccessDb.
        /// Unlike EditUser, success here does not set NotifyFlagCameraCategory.
        /// </summary>
        public static DbOperationResult EditUserPositionProfile(
            ushort id,
            string user_profile) {

            DbConnection conn;
            DbOperationResult ret = DbOperationResult.Failed;

            conn = Database.DatabaseControl.GetInterance().getConnDB();

            string sql = null;
      
            if (conn != null) {
                if (!Database.DatabaseControl.ExistRecord(
                    "m_user",
                    (object)id)) {
                    conn.Close();
                    return DbOperationResult.ErrorNotSameId;
                }
                using (DbTransaction tran = conn.BeginTransaction()) {
                    try {
                        sql = "update m_user set ";
                        // A null profile is stored as an empty string, and single quotes are
                        // doubled so the text stays one SQL literal. Example: it's is written as
                        // it''s in the statement and stored as it's.
                        sql += "window_position='" + (user_profile ?? "").Replace("'", "''") + "'";
                        sql += " where m_user_id=" + id.ToString();

                        Database.DatabaseControl.GetInterance().
                            runSqlNonQuery(conn, sql);
                        ret = DbOperationResult.Success;

                        tran.Commit();

                    }
                    catch (Exception ex) {
                        tran.Rollback();
                        ret = DbOperationResult.DbError;
                        CommonHelper.RecLog(
                           String.Format("DatabaseControl.EditUserPositionProfile:{0}", ex.Message),
                           MessageLevel.Error);
                        CommonHelper.RecLog(ex.StackTrace, MessageLevel.Warn);
                    } finally {
                        conn.Close();
                    }
                }
            }
            else {
                ret = DbOperationResult.ErrorAccessDb;
            }

            
       
            return ret;

        }
    }
}

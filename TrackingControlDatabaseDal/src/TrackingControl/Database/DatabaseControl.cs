/*
 * Single access point to the application's SQLite database. A lazily created singleton hands out a
 * freshly opened connection on each call, and creates the database file from an embedded schema
 * script when the file is missing. Callers own each connection and must close it. Readers from
 * runSql are tracked per connection and disposed by a static handler when that connection closes.
 * The existence counts and the version check open and close their own connection. Most methods log
 * failures and return null, false or zero, while runSql and runSqlNonQuery let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database
{
    /// <summary>
    /// SQLite access: TrackingControl.db in CommonValue.RootPath, else beside the exe. A missing
    /// file is created from the schema script TrackingControl.sql.
    /// </summary>
    public class DatabaseControl : IDbAccessInterface
    {
        private const string DB_FILE_NAME = "TrackingControl.db";
        /// <summary>
        /// Must match the embedded resource name exactly; on a mismatch the stream is null,
        /// StreamReader throws in CreateDatabase, and getConnDB logs the error and returns null.
        /// </summary>
        private const string SCHEMA_RESOURCE = "TrackingControl.Database.TrackingControl.sql";
        // m_version.version this program is written for
        private const int DB_VERSION = 1;
        // largest stored contents (preset, face image) in characters
        private const int MAX_CONTENTS_LENGTH = 4 * 1024 * 1024;

        private static DatabaseControl instance;
        /// <summary>
        /// Guards singleton creation, the check-and-create of the database file and the backup
        /// copy, so a copy never runs while the file is being created.
        /// </summary>
        private static readonly object lockObj = new object();
        // Readers of runSql by connection, disposed as their connection closes: callers do not always
        // close them, and an undisposed reader keeps the closed connection and its file lock alive.
        private static readonly ConditionalWeakTable<DbConnection, List<DbDataReader>> openReaders = new ConditionalWeakTable<DbConnection, List<DbDataReader>>();

        /// <summary>
        /// Set when cameras of categories or users changed; ComWebApp sends the category list and clears it.
        /// </summary>
        public static bool NotifyFlagCameraCategory { get; set; }

        /// <summary>
        /// Registers one process-wide handler on SQLiteConnection.Changed, which fires for every
        /// SQLite connection event; a static constructor runs once, before the first use of the
        /// class.
        /// </summary>
        static DatabaseControl()
        {
            SQLiteConnection.Changed += (sender, e) =>
            {
                List<DbDataReader> readers;
                // Only Closing events of connections that went through runSql have a list. The
                // table holds its keys weakly, so a connection collected without closing drops its
                // entry.
                if (e.EventType == SQLiteConnectionEventType.Closing && sender is DbConnection && openReaders.TryGetValue((DbConnection)sender, out readers))
                {
                    // Locked because runSql may add to the same list from another thread while
                    // this handler disposes it.
                    lock (readers)
                    {
                        readers.ForEach(r => r.Dispose());
                        // Cleared so a reopened connection object starts with no stale readers.
                        readers.Clear();
                    }
                }
            };
        }

        /// <summary>
        /// Every call takes the lock, so the instance is created exactly once even when first calls
        /// run concurrently.
        /// </summary>
        public static DatabaseControl GetInterance()
        {
            lock (lockObj)
            {
                if (instance == null)
                {
                    instance = new DatabaseControl();
                }
                return instance;
            }
        }

        /// <summary>
        /// DBファイルパス
        /// </summary>
        private static string GetDbPath()
        {
            // Null and empty RootPath both fall back to the application base directory; otherwise
            // the file name is combined with RootPath as given.
            string dir = string.IsNullOrEmpty(CommonValue.RootPath) ? AppDomain.CurrentDomain.BaseDirectory : CommonValue.RootPath;
            return Path.Combine(dir, DB_FILE_NAME);
        }

        /// <summary>
        /// DB接続作成
        /// </summary>
        public DbConnection getConnDB()
        {
            try
            {
                string path = GetDbPath();
                // The existence check and the creation share the lock, so two first callers cannot
                // both run the schema script on one new file.
                lock (lockObj)
                {
                    if (!File.Exists(path))
                    {
                        CreateDatabase(path);
                    }
                }
                // Opened outside the lock; each call returns a new open connection, which the
                // caller must close.
                return OpenConnection(path);
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("DatabaseControl.getConnDB:" + ex.Message, ELogLevel.ERROR);
                // Any failure, including a failed schema script, becomes null; the callers here
                // test for null.
                return null;
            }
        }

        /// <summary>
        /// バックアップDB接続作成
        /// </summary>
        public DbConnection getConnImportDB(string path)
        {
            try
            {
                // Unlike getConnDB, this does not create a missing file; the caller gets null.
                if (!File.Exists(path))
                {
                    return null;
                }
                return OpenConnection(path);
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("DatabaseControl.getConnImportDB:" + ex.Message, ELogLevel.ERROR);
                return null;
            }
        }

        /// <summary>
        /// SQL実行(DataReader)
        /// </summary>
        public DbDataReader runSql(DbConnection connDB, string sqlStr)
        {
            // The reader is left open for the caller and recorded against connDB, so closing the
            // connection disposes it even if the caller does not.
            DbCommand cmd = connDB.CreateCommand();
            cmd.CommandText = sqlStr;
            DbDataReader reader = cmd.ExecuteReader();
            // Makes the list on first use for this connection; later readers on the same
            // connection share it.
            List<DbDataReader> readers = openReaders.GetOrCreateValue(connDB);
            lock (readers)
            {
                readers.Add(reader);
            }
            return reader;
        }

        /// <summary>
        /// SQL実行(Non Query)
        /// </summary>
        public int runSqlNonQuery(DbConnection connDB, string sqlStr)
        {
            using (DbCommand cmd = connDB.CreateCommand())
            {
                cmd.CommandText = sqlStr;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// DBファイルバックアップ (TrackingControl.db.bak)
        /// </summary>
        public bool setUpdateConnDB()
        {
            try
            {
                string path = GetDbPath();
                lock (lockObj)
                {
                    // Overwrites any earlier .bak next to the database.
                    File.Copy(path, path + ".bak", true);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("DatabaseControl.setUpdateConnDB:" + ex.Message, ELogLevel.ERROR);
                return false;
            }
        }

        /// <summary>
        /// Row with &lt;table&gt;_id = id exists
        /// </summary>
        public static bool ExistRecord(string table, object id)
        {
            // For example, table m_camera with id 3 counts rows where m_camera_id = 3. A failed
            // query counts as zero and so reads as not existing.
            return Count("select count(*) from " + table + " where " + table + "_id = @id", id, null) > 0;
        }

        /// <summary>
        /// Another row (&lt;table&gt;_id other than id) has column = value
        /// </summary>
        public static bool ExistRecord(object id, string table, string column, object value)
        {
            // A null id makes "@id is null" true, so every row is checked, as for a new record.
            // Otherwise the row with that id is excluded, so on edit a record does not collide
            // with its own value.
            return Count("select count(*) from " + table + " where " + column + " = @value and (@id is null or " + table + "_id <> @id)", id, value) > 0;
        }

        private static long Count(string sql, object id, object value)
        {
            DbConnection conn = GetInterance().getConnDB();
            long count = 0;
            if (conn != null)
            {
                try
                {
                    using (SQLiteCommand cmd = (SQLiteCommand)conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddWithValue("@id", id);
                        // Only the second ExistRecord form uses @value; the first binds @id alone.
                        if (sql.Contains("@value"))
                        {
                            cmd.Parameters.AddWithValue("@value", value);
                        }
                        count = Convert.ToInt64(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    // On error, count stays 0, so both ExistRecord forms report false.
                    CommonHelper.RecLog("DatabaseControl.ExistRecord:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return count;
        }

        /// <summary>
        /// Stored contents must be present and not larger than MAX_CONTENTS_LENGTH
        /// </summary>
        public static bool contentsCheck(string contents)
        {
            // Null fails. For example, 4,194,304 characters pass and one more fails; Length counts
            // UTF-16 code units, not bytes.
            return contents != null && contents.Length <= MAX_CONTENTS_LENGTH;
        }

        /// <summary>
        /// The database opens (it is created when missing) and m_version holds DB_VERSION
        /// </summary>
        public static bool CheckDBVersion()
        {
            DbConnection conn = GetInterance().getConnDB();
            bool ret = false;
            if (conn != null)
            {
                try
                {
                    DbDataReader reader = GetInterance().runSql(conn, "select version from m_version where id = 1");
                    if (reader.Read())
                    {
                        // A missing row, a different number or an error all leave ret false; for
                        // example, a stored version of 2 gives false.
                        ret = Convert.ToInt32(reader["version"]) == DB_VERSION;
                    }
                    reader.Close();
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.CheckDBVersion:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return ret;
        }

        private static SQLiteConnection OpenConnection(string path)
        {
            SQLiteConnection conn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, DefaultTimeout = 30 }.ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// New database file from the schema script
        /// </summary>
        private static void CreateDatabase(string path)
        {
            string script;
            // The script is read in full before OpenConnection creates the file, so a missing
            // resource fails before any file exists.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SCHEMA_RESOURCE))
            using (StreamReader reader = new StreamReader(stream))
            {
                script = reader.ReadToEnd();
            }
            try
            {
                // Opening creates the empty file. The whole script runs as one command in one
                // transaction, which is committed only if every statement succeeds.
                using (SQLiteConnection conn = OpenConnection(path))
                using (SQLiteTransaction tran = conn.BeginTransaction())
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = script;
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
            }
            catch
            {
                // Pooled connections can keep the file open, so the pools are cleared before the
                // half-made file is deleted. The deletion lets the next getConnDB start again from
                // scratch.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
                // Rethrown so that getConnDB logs the error and returns null.
                throw;
            }
        }
    }
}

/*
 * Stores and lists named scene files in the m_scene_file table through the object returned by
 * DatabaseControl.GetInterance. SetSceneFile performs an upsert on one connection: it counts rows
 * with the given scene_file_name, then runs an update when one exists and an insert otherwise.
 * GetAllSceneFile returns the stored names in the order the database sorts them. Both methods get
 * their own connection, log errors through CommonHelper.RecLog, and close the connection in a
 * finally block.
 */
using System;
using System.Collections;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Camera
{
    /// <summary>
    /// Holds no fields and every member is static.
    /// </summary>
    public class SceneFileDal
    {
        /// <summary>
        /// シーンファイル更新
        /// </summary>
        /// <param name="name"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static int SetSceneFile(string name, string content)
        {
            // DB接続
            System.Data.Common.DbConnection connDB = DatabaseControl.GetInterance().getConnDB();

            // 戻り値
            int code = -99;

            // DB接続エラーハンドル
            if (connDB != null)
            {
                // code starts at -99 and becomes 0 only after the update or insert runs. So -99
                // covers no connection, no reader, no row from the count query, and any exception.
                try
                {
                    // テーブルに既存データがあるか確認
                    string sql = "select count(*) as count from m_scene_file where scene_file_name='" + EscapeSql(name) + "'";
                    System.Data.Common.DbDataReader reader = DatabaseControl.GetInterance().runSql(connDB, sql);

                    if (reader != null)
                    {
                        // count(*) yields one row. The cast to long must match the type the
                        // provider returns for that column; otherwise an InvalidCastException is
                        // caught and the result is -99.
                        if (reader.Read())
                        {
                            // 既存データあり
                            if ((long)reader["count"] > 0)
                            {
                                sql = "update m_scene_file set ";
                                sql += "contents='" + EscapeSql(content) + "' ";
                                sql += "where scene_file_name='" + EscapeSql(name) + "'";
                                // The affected-row count is not checked, so code becomes 0 as soon
                                // as the statement runs without throwing.
                                DatabaseControl.GetInterance().runSqlNonQuery(connDB, sql);

                                code = 0;
                            }
                            // 既存データなし
                            else
                            {
                                // INSERT文
                                sql = "insert into m_scene_file(scene_file_name, contents) ";
                                sql += "values(";
                                sql += "'" + EscapeSql(name) + "',";
                                sql += "'" + EscapeSql(content) + "')";
                                DatabaseControl.GetInterance().runSqlNonQuery(connDB, sql);

                                code = 0;
                            }

                        }

                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    code = -99;
                    CommonHelper.RecLog("DatabaseControl.SetSceneFile:" + e.Message, (ushort)ELogType.LOG_ERROR);
                    CommonHelper.RecLog(e.StackTrace, (ushort)ELogType.LOG_ERROR);
                }
                finally
                {
                    connDB.Close();
                }
            }

            return code;
        }

        /// <summary>
        /// シーンファイル全件取得
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllSceneFile()
        {
            // DB接続
            System.Data.Common.DbConnection connDB = DatabaseControl.GetInterance().getConnDB();

            ArrayList fileNameList = new ArrayList();
            string[] fileNames = null;

            // DB接続エラーハンドル
            if (connDB != null)
            {
                try
                {
                    // Only names are selected, ordered by scene_file_name, so the stored contents
                    // are never loaded here.
                    string sql = "select scene_file_name from m_scene_file";
                    sql += " order by scene_file_name";

                    System.Data.Common.DbDataReader reader = DatabaseControl.GetInterance().runSql(connDB, sql);

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            fileNameList.Add(reader["scene_file_name"].ToString());
                        }

                        reader.Close();

                        // The array is built after the loop, so a table with no rows yields an
                        // empty array. No connection, a null reader or an exception yields null.
                        fileNames = (string[])fileNameList.ToArray(typeof(string));
                    }
                }
                catch (Exception e)
                {
                    fileNames = null;
                    CommonHelper.RecLog("DatabaseControl.GetAllSceneFile:" + e.Message, (ushort)ELogType.LOG_ERROR);
                    CommonHelper.RecLog(e.StackTrace, (ushort)ELogType.LOG_ERROR);
                }
                finally
                {
                    connDB.Close();
                }
            }

            return fileNames;
        }

        /// <summary>
        /// SQL文字列リテラル用エスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so name and content stay inside their quoted literals. For
            // example, it's becomes it''s. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

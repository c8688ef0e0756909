/*
 * Reads and writes rows of the m_face_recognition table through the object returned by
 * DatabaseControl.GetInterance, building each SQL statement as text and mapping result rows to
 * MFaceRecognition. Each public method gets its own connection from getConnDB, runs one statement,
 * and closes the connection afterwards. EditFaceRecognition first runs DatabaseControl checks
 * before its write. Failures are logged through CommonHelper.RecLog and come back as a null result
 * or a DbOperationResult code, not as an exception. String values pass through EscapeSql so they
 * stay inside their quoted SQL literals.
 */
using System;
using System.Collections;
using System.Data.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Camera
{
    /// <summary>
    /// Holds no fields and every member is static, so callers need no instance and each call starts
    /// from a fresh connection.
    /// </summary>
    public class FaceRecognitionDal
    {
        /// <summary>
        /// 顔認識個別情報照会
        /// </summary>
        /// <param name="faceID"></param>
        /// <returns></returns>
        public static MFaceRecognition GetFaceRecognition(ushort faceID)
        {
            // DB接続
            DbConnection connDB = DatabaseControl.GetInterance().getConnDB();

            // 戻り値
            MFaceRecognition faceRecognition = null;

            // DB接続エラーハンドル
            if (connDB != null)
            {
                try
                {
                    string sql = "select m_face_recognition_id, target_name, face_contents";
                    sql += " from m_face_recognition";
                    // faceID is a ushort, so its text is always plain digits and is compared to
                    // the id column as a number without quoting or escaping.
                    sql += " where m_face_recognition_id=" + faceID.ToString();

                    DbDataReader reader;
                    reader = DatabaseControl.GetInterance().runSql(connDB, sql);

                    if (reader != null)
                    {
                        // Only the first matching row is mapped. If no row matches,
                        // faceRecognition stays null, so a null return covers not found, no
                        // connection and a logged error alike.
                        if (reader.Read())
                        {
                            faceRecognition = new MFaceRecognition(reader);
                            reader.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("DatabaseControl.GetFaceRecognition:" + e.Message, (ushort)ELogType.LOG_ERROR);
                    CommonHelper.RecLog(e.StackTrace, (ushort)ELogType.LOG_ERROR);
                }
                finally
                {
                    // Runs on both the normal and the error path, so the connection is released
                    // even when the query or the row mapping throws.
                    connDB.Close();
                }
            }

            return faceRecognition;
        }

        /// <summary>
        /// 顔認識情報照会
        /// </summary>
        /// <returns></returns>
        public static MFaceRecognition[] GetFaceRecognitionList(ushort page, string query, ushort dataNum)
        {
            // DB接続
            DbConnection connDB = DatabaseControl.GetInterance().getConnDB();

            // 戻り値
            ArrayList faceRecognitionList = new ArrayList();
            // Stays null unless a reader comes back. Callers get null for no connection, no reader
            // or an error, and an empty array when the query matches no rows.
            MFaceRecognition[] faceRecognitions = null;

            // DB接続エラーハンドル
            if (connDB != null)
            {
                try
                {
                    string sql = "select m_face_recognition_id, target_name, face_contents from m_face_recognition";

                    // 絞込み条件
                    if (!(query == null || query == ""))
                    {
                        // Matches the text anywhere in target_name. Only quotes are escaped, so a
                        // % or _ inside query still acts as a LIKE wildcard.
                        sql += " where target_name like '%" + EscapeSql(query) + "%'";
                    }

                    sql += " order by m_face_recognition_id";

                    // 表示件数
                    sql += " asc limit " + dataNum.ToString();
                    // page is zero-based. For example, page 2 with dataNum 10 gives limit 10
                    // offset 20, which returns rows 21 to 30 in id order. The product is computed
                    // as an int.
                    sql += " offset " + (page * dataNum).ToString();

                    DbDataReader reader;
                    reader = DatabaseControl.GetInterance().runSql(connDB, sql);

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            faceRecognitionList.Add(new MFaceRecognition(reader));
                        }

                        // ToArray with the element type builds an array whose runtime type is
                        // MFaceRecognition[], which is what makes this cast valid.
                        faceRecognitions = (MFaceRecognition[])faceRecognitionList.ToArray(typeof(MFaceRecognition));

                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    CommonHelper.RecLog("DatabaseControl.GetFaceRecognitionList:" + e.Message, (ushort)ELogType.LOG_ERROR);
                    CommonHelper.RecLog(e.StackTrace, (ushort)ELogType.LOG_ERROR);

                    faceRecognitions = null;
                }
                finally
                {
                    connDB.Close();
                }
            }

            return faceRecognitions;
        }

        /// <summary>
        /// 顔認識情報編集
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DbOperationResult EditFaceRecognition(MFaceRecognition request, string method)
        {
            int affectedRows = 0;

            // 戻り値
            DbOperationResult ret = DbOperationResult.FAILED;

            // method picks the statement by exact match on add, edit or remove. Any other value
            // leaves sql null, so the initial FAILED is returned without touching the database.
            try
            {
                string sql = null;

                string targetName = request.target_name == null ? "null" : request.target_name;
                string faceContents = request.face_contents == null ? "null" : request.face_contents;

                if (method == "add")
                {
                    // The size check runs before any SQL is built. A SIZE_OVER return skips the
                    // insert entirely.
                    if (!DatabaseControl.contentsCheck(faceContents))
                    {
                        ret = DbOperationResult.SIZE_OVER;
                        return ret;
                    }

                    sql = "insert into m_face_recognition(target_name, face_contents) ";
                    sql += "values(";
                    sql += "'" + EscapeSql(targetName) + "',";
                    sql += "'" + EscapeSql(faceContents) + "')";

                    ret = DbOperationResult.SUCCESS;
                }

                // The existence check comes before the size check, so a missing id reports
                // NOT_EXIST even when the contents would also be too large.
                if (method == "edit")
                {
                    // 指定IDのデータが存在しない場合、エラー
                    if (!DatabaseControl.ExistRecord("m_face_recognition", request.id))
                    {
                        ret = DbOperationResult.NOT_EXIST;
                        return ret;
                    }

                    if (!DatabaseControl.contentsCheck(faceContents))
                    {
                        ret = DbOperationResult.SIZE_OVER;
                        return ret;
                    }

                    sql = "update m_face_recognition set ";
                    sql += "target_name='" + EscapeSql(targetName) + "',";
                    sql += "face_contents='" + EscapeSql(faceContents) + "' ";
                    sql += "where m_face_recognition_id=" + request.id.ToString();

                    ret = DbOperationResult.SUCCESS;
                }

                if (method == "remove")
                {
                    // 指定IDのデータが存在しない場合、エラー
                    if (!DatabaseControl.ExistRecord("m_face_recognition", request.id))
                    {
                        ret = DbOperationResult.NOT_EXIST;
                        return ret;
                    }

                    sql = "delete from m_face_recognition ";
                    sql += "where m_face_recognition_id=" + request.id.ToString();

                    ret = DbOperationResult.SUCCESS;
                }

                // The SUCCESS set inside each branch is provisional. Here it is replaced by the
                // outcome of the write. Zero affected rows becomes FAILED, for example when the
                // row was removed between the existence check and this statement.
                if (sql != null)
                {
                    DbConnection connDB = DatabaseControl.GetInterance().getConnDB();
                    affectedRows = DatabaseControl.GetInterance().runSqlNonQuery(connDB, sql);

                    if (affectedRows != 0)
                    {
                        ret = DbOperationResult.SUCCESS;
                    }
                    else
                    {
                        ret = DbOperationResult.FAILED;
                    }

                    connDB.Close();
                }
            }
            catch (Exception e)
            {
                // An exception in the checks, while building the SQL, or while running it is
                // logged and reported as FAILED.
                ret = DbOperationResult.FAILED;
                CommonHelper.RecLog("DatabaseControl.EditFaceRecognition:" + e.Message, (ushort)ELogType.LOG_ERROR);
                CommonHelper.RecLog(e.StackTrace, (ushort)ELogType.LOG_ERROR);
            }

            return ret;
        }

        /// <summary>
        /// SQL文字列リテラル用エスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays one SQL string literal. For example,
            // O'Brien becomes O''Brien. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

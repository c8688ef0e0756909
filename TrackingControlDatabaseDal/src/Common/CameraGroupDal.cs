/*
 * Reads and changes rows of the m_camera_group table through the shared DatabaseControl instance,
 * building each SQL command as text. Each public method gets its own connection from getConnDB,
 * runs its commands and closes the connection before returning, so no state is kept between calls.
 * GetAllCameraGroup maps reader rows to CameraGroup objects. EditCameraGroup picks its action from
 * a method string of add, edit or remove, checks whether the row exists, then runs the change
 * inside a transaction. EditCameraGroupPosition rewrites just the position column. Failures are
 * logged and returned as a null array or a DbOperationResult code instead of being thrown.
 */
using System;
using System.Data.Common;
using System.Globalization;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Common
{
    /// <summary>
    /// All members are static and each call opens its own connection, so the class holds no fields
    /// or shared state of its own.
    /// </summary>
    public class CameraGroupDal
    {
        #region データベース操作

        /// <summary>
        /// すべてのカメラグループ取得
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <returns>カメラグループ情報配列</returns>
        public static CameraGroup[] GetAllCameraGroup(ushort categoryId)
        {
            // With no connection the method returns null, the same value as on a read error; an
            // existing category with no groups yields an empty array instead.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            CameraGroup[] cameraGroups = null;

            if (conn != null)
            {
                try
                {
                    // categoryId is an unsigned integer, so it is formatted straight in as a plain
                    // number, for example m_category_id =3, and rows come back sorted by group id.
                    string sqlCmd = string.Format("select * from m_camera_group where m_category_id ={0} order by m_camera_group_id", categoryId);
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            // Column handling lives in the CameraGroup constructor that takes the
                            // reader, so this loop only collects the mapped rows.
                            arrayList.Add(new CameraGroup(reader));
                        }
                        cameraGroups = (CameraGroup[])arrayList.ToArray(typeof(CameraGroup));
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetAllCameraGroup:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                    // Any exception discards rows read so far, so callers get null rather than a
                    // partly filled array.
                    cameraGroups = null;
                }
                finally
                {
                    conn.Close();
                }
            }
            return cameraGroups;
        }

        /// <summary>
        /// カメラグループ情報管理
        /// </summary>
        /// <param name="request">カメラグループ情報</param>
        /// <param name="method">追加、編集、削除</param>
        public static DbOperationResult EditCameraGroup(CameraGroup request,
                                                        string method,
                                                        out CameraGroup cameraGroup)
        {
            DbConnection conn = null;
            DbOperationResult result = DbOperationResult.EXECUTE_ERROR;
            string newGroupName = string.Empty;
            CameraGroup insertData = null;
            conn = DatabaseControl.GetInterance().getConnDB();
            string sqlCmd = null;
            // A missing name or colour becomes the text null, which is later written inside quotes
            // as the string 'null', not as an SQL NULL.
            string groupName = request.camera_group_name == null ? "null" : request.camera_group_name;
            string groupColor = request.camera_group_color == null ? "null" : request.camera_group_color;
            string groupIconType = request.camera_group_icon_type.ToString();
            string camId = request.camera_id.ToString();
            string categoryId = request.category_id.ToString();
            // A missing position becomes three zeros and is stored as 0,0,0.
            double[] groupPosition = request.camera_group_position == null ? new double[3] : request.camera_group_position;
            if (conn != null)
            {
                // The method string is compared exactly and case-sensitively; any other value
                // leaves result at EXECUTE_ERROR and cameraGroup null.
                if (method == "add")
                {
                    // 既に存在する判定
                    if (DatabaseControl.ExistRecord("m_camera_group", request.camera_group_id))
                    {
                        conn.Close();
                        result = DbOperationResult.ALREADY_EXIST;
                        cameraGroup = insertData;
                        return result;
                    }
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // On add, the colour from the request is replaced by the category's
                            // default_color when that category row is found; otherwise groupColor
                            // keeps the value set above.
                            sqlCmd = "select default_color from m_category where m_category_id = " + categoryId;
                            DbDataReader readerColor = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                            if (readerColor.Read())
                            {
                                groupColor = readerColor["default_color"].ToString();
                            }
                            readerColor.Close();
                            // The new name counts the groups already in the category, so with 4
                            // existing groups the new one is named Camera Group5; the name in the
                            // request is not used on add, and if no count row is read the name
                            // stays empty.
                            sqlCmd = "select count() from m_camera_group where m_category_id = " + categoryId;
                            DbDataReader readerSumNum = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                            if (readerSumNum.Read())
                            {
                                newGroupName = "Camera Group" + (Convert.ToInt32(readerSumNum[0]) + 1).ToString();
                                readerSumNum.Close();
                            }
                            sqlCmd = "insert into m_camera_group(m_camera_group_name, m_camera_group_color,m_camera_group_position,m_camera_group_icon_type,m_camera_id,m_category_id) ";
                            // newGroupName is built from a fixed prefix and a number, so it is
                            // written without EscapeSql.
                            sqlCmd += "values('" + newGroupName + "',";
                            sqlCmd += "'" + EscapeSql(groupColor) + "',";
                            // The invariant culture keeps the decimal point as '.', so commas only
                            // separate coordinates: {1.5, 2, 0} is stored as 1.5,2,0.
                            sqlCmd += "'" + string.Join(",", Array.ConvertAll(groupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                            sqlCmd += "',";
                            // Icon type, camera id and category id are numbers and go into the
                            // values list unquoted.
                            sqlCmd += groupIconType + ",";
                            sqlCmd += camId + ",";
                            sqlCmd += categoryId + ")";
                            // The appended select reads back the row just inserted, using SQLite's
                            // last_insert_rowid() on this connection, so the output parameter
                            // carries the id and values the database actually stored.
                            sqlCmd += ";select * from m_camera_group where m_camera_group_id = last_insert_rowid();";
                            DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                            // If the read-back finds no row, insertData stays null, but the insert
                            // is still committed and reported as success.
                            if (reader.Read())
                            {
                                insertData = new CameraGroup(reader);
                                reader.Close();
                            }
                            trans.Commit();
                            result = DbOperationResult.EXECUTE_SUCCESS;
                        }
                        catch (Exception ex)
                        {
                            // Every failure inside the transaction, whatever its cause, is rolled
                            // back and reported as TABLE_LOCKED; the stack trace goes to the log
                            // at DEBUG level, not ERROR.
                            trans.Rollback();
                            result = DbOperationResult.TABLE_LOCKED;
                            CommonHelper.RecLog("DatabaseControl.EditCameraGroup:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                // Edit rewrites name, colour, position and icon type; camera id and category id
                // keep their stored values.
                if (method == "edit")
                {
                    // 既に存在ない判定
                    if (!DatabaseControl.ExistRecord("m_camera_group", request.camera_group_id))
                    {
                        conn.Close();
                        result = DbOperationResult.NOT_EXIST;
                        cameraGroup = insertData;
                        return result;
                    }
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            sqlCmd = "update m_camera_group set ";
                            sqlCmd += "m_camera_group_name='" + EscapeSql(groupName) + "',";
                            sqlCmd += "m_camera_group_color='" + EscapeSql(groupColor) + "',";
                            sqlCmd += "m_camera_group_position='";
                            sqlCmd += string.Join(",", Array.ConvertAll(groupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                            sqlCmd += "',";
                            sqlCmd += "m_camera_group_icon_type='" + groupIconType + "'";
                            sqlCmd += "where m_camera_group_id=" + request.camera_group_id.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd);
                            newGroupName = groupName;
                            result = DbOperationResult.EXECUTE_SUCCESS;
                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            result = DbOperationResult.TABLE_LOCKED;
                            CommonHelper.RecLog("DatabaseControl.EditCameraGroup:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                if (method == "remove")
                {
                    // 既に存在ない判定
                    if (!DatabaseControl.ExistRecord("m_camera_group", request.camera_group_id))
                    {
                        conn.Close();
                        result = DbOperationResult.NOT_EXIST;
                        cameraGroup = insertData;
                        return result;
                    }
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // The row is deleted by its id alone; no other table is changed here.
                            sqlCmd = "delete from m_camera_group where m_camera_group_id=" + request.camera_group_id.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd);
                            result = DbOperationResult.EXECUTE_SUCCESS;
                            trans.Commit();
                            newGroupName = groupName;
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            result = DbOperationResult.TABLE_LOCKED;
                            CommonHelper.RecLog("DatabaseControl.EditCameraGroup:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
            }
            else
            {
                // No connection means nothing was tried, reported as DB_CONNECT_ERROR.
                result = DbOperationResult.DB_CONNECT_ERROR;
            }
            // insertData is filled only by a successful add, so after edit or remove the output
            // cameraGroup is null even when result is EXECUTE_SUCCESS.
            cameraGroup = insertData;
            return result;
        }

        /// <summary>
        /// カメラグループ位置変更
        /// </summary>
        /// <param name="groupId">グループＩＤ</param>
        /// <param name="position">カメラグループ位置</param>
        public static DbOperationResult EditCameraGroupPosition(ushort groupId, double[] position)
        {
            DbConnection conn = null;
            DbOperationResult result = DbOperationResult.EXECUTE_ERROR;
            conn = DatabaseControl.GetInterance().getConnDB();
            string sqlCmd = null;
            // A null position is stored as 0,0,0, the same default EditCameraGroup uses.
            double[] groupPosition = position == null ? new double[3] : position;
            if (conn != null)
            {
                // 既に存在ない判定
                if (!DatabaseControl.ExistRecord("m_camera_group", groupId))
                {
                    conn.Close();
                    result = DbOperationResult.NOT_EXIST;
                    return result;
                }
                using (DbTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        sqlCmd = "update m_camera_group set ";
                        sqlCmd += "m_camera_group_position='";
                        // Each coordinate is written with the invariant number format, so the comma
                        // only separates coordinates.
                        sqlCmd += string.Join(",", Array.ConvertAll(groupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                        sqlCmd += "'";
                        sqlCmd += "where m_camera_group_id=" + groupId.ToString();
                        // Only the position column changes; name, colour and icon type keep their
                        // stored values.
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd);
                        result = DbOperationResult.EXECUTE_SUCCESS;
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        // As in EditCameraGroup, any exception is rolled back and reported as
                        // TABLE_LOCKED.
                        result = DbOperationResult.TABLE_LOCKED;
                        CommonHelper.RecLog("DatabaseControl.EditCameraGroupPosition:" + ex.Message, ELogLevel.ERROR);
                        CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                result = DbOperationResult.DB_CONNECT_ERROR;
            }
            return result;

        }

        #endregion

        /// <summary>
        /// SQL文字列リテラル用のエスケープ
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its SQL string literal, so it's
            // becomes it''s; null stays null, and concatenating null adds nothing, so a null value
            // is written as ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

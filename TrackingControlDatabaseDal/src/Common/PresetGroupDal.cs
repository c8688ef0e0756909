/*
 * Reads and writes preset groups and the camera presets assigned to them. Each database method
 * takes a connection from DatabaseControl and closes it in a finally block. GetAllPresetGroup
 * loads the groups of one category and fills each group through GetAllPresetByGroupId, which adds
 * a camera name and preset text to every preset row. The edit methods run their writes in a
 * transaction on that connection. They commit on success, or roll back and log on any exception,
 * and report the outcome as a DbOperationResult. ClearAllGroupItem deletes a whole category's
 * groups, presets and camera groups, then resets the category's display defaults.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
namespace TrackingControl.Database.Dal.Common
{
    /// <summary>
    /// All members are static and keep no state between calls; every result and status is handed
    /// back to the caller.
    /// </summary>
    public class PresetGroupDal
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. Null stays null, and null concatenates into the statement as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the category's groups ordered by id, each with its preset list attached. Returns
        /// null when there is no connection or when any step throws; the exception message and
        /// stack trace are logged.
        /// </summary>
        public static PresetGroup[] GetAllPresetGroup(UInt16 categoryId)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            var mList = new ArrayList();
            PresetGroup[] result = null;
            if (conn != null)
            {
                try
                {
                    // categoryId is a UInt16, so it formats as plain digits and needs no quoting.
                    var strSql = string.Format("select * from m_preset_group where m_category_id ={0} order by m_preset_group_id", categoryId);
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, strSql);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            mList.Add(new PresetGroup(reader));
                        }
                        // ArrayList.ToArray with a type builds a typed array, so a category with
                        // no groups yields an empty array rather than null.
                        result = (PresetGroup[])mList.ToArray(typeof(PresetGroup));
                        reader.Close();
                    }
                    // Preset lists are loaded only after the group reader is closed, with one
                    // GetAllPresetByGroupId call per group.
                    foreach (var item in result)
                    {
                        // GetAllPresetByGroupId returns null when its own query fails, so a group
                        // can come back with a null preset list.
                        item.presetGroupPreset = GetAllPresetByGroupId(item.preset_group_id);
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetAllPresetGroup:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                    // Drops any partly built array, so callers see null for a failed read instead
                    // of a partial list.
                    result = null;

                }
                finally
                {
                    // Runs on both success and failure, so the connection never stays open after
                    // this method returns.
                    conn.Close();
                }
            }
            return result;

        }
        /// <summary>
        /// Dispatches on method. "add" inserts a new group, "edit" rewrites the group's columns and
        /// can replace its preset list, and "remove" deletes the group together with its preset
        /// rows. prestGroup receives the row read back after add or edit and null otherwise. A
        /// method string that matches no branch falls through to return dbOperationErrorOther with
        /// a null group.
        /// </summary>
        public static DbOperationResult EditPresetGroup(PresetGroup request, string method, PresetGroupPreset[] presetGroupPresets, out PresetGroup prestGroup)
        {
            var dbOperationResult = DbOperationResult.dbOperationErrorOther;
            string presetGroupName = string.Empty;
            PresetGroup result = null;
            var conn = DatabaseControl.GetInterance().getConnDB();
            string sqlContent = null;
            // A null name or colour becomes the text null, which is then written inside quotes.
            // The column therefore holds those four characters, not SQL NULL.
            var presetGroupNameNow = request.preset_group_name == null ? "null" : request.preset_group_name;
            var presetGroupColor = request.preset_group_color == null ? "null" : request.preset_group_color;
            var presetGroupThumbnail = request.preset_group_thumbnail;
            var categoryId = request.category_id.ToString();
            // A missing position is treated as 0,0,0.
            var presetGroupPosition = request.preset_group_position == null ? new double[3] { 0.0d, 0.0d, 0.0d } : request.preset_group_position;
            if (conn != null)
            {
                //add a record
                if (method == "add")
                {
                    // ExistRecord is given request.preset_group_id, and add is refused with
                    // dbOperationErrorOperInvalid when it reports a row. The insert does not write
                    // that id; the database assigns the new one.
                    if (DatabaseControl.ExistRecord("m_preset_group", request.preset_group_id))
                    {
                        conn.Close();
                        dbOperationResult = DbOperationResult.dbOperationErrorOperInvalid;
                        prestGroup = result;
                        return dbOperationResult;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // When the category row exists, its default_color replaces whatever
                            // colour the request carried. When the category row is missing, the
                            // request colour is kept.
                            sqlContent = "select default_color from m_category where m_category_id = " + categoryId;
                            var colorReader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                            if (colorReader.Read())
                            {
                                presetGroupColor = colorReader["default_color"].ToString();
                                colorReader.Close();
                            }
                            // The new group's name is numbered from the number of groups already
                            // in the category.
                            sqlContent = "select count() from m_preset_group where m_category_id = " + categoryId;
                            var countReader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                            if (countReader.Read())
                            {
                                // Example: with 2 groups already in the category, the name becomes
                                // Preset Group3, with no space before the number.
                                presetGroupName = "Preset Group" + (Convert.ToInt32(countReader[0]) + 1).ToString();
                                countReader.Close();
                            }
                            sqlContent = "insert into m_preset_group(m_preset_group_name, m_preset_group_color,m_preset_group_position,m_preset_group_thumbnail,m_category_id) ";
                            sqlContent += "values('" + EscapeSql(presetGroupName) + "',";
                            sqlContent += "'" + EscapeSql(presetGroupColor) + "',";
                            // The whole position is stored as one quoted text value. For example,
                            // {1.5, 0, -2} becomes '1.5,0,-2'.
                            sqlContent += "'" + string.Join(",", Array.ConvertAll(presetGroupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                            sqlContent += "',";
                            sqlContent += "'" + EscapeSql(presetGroupThumbnail) + "',";
                            // categoryId comes from a numeric ToString, so it is left unquoted.
                            sqlContent += categoryId + ")";
                            // The appended select runs in the same command and reads back the row
                            // just inserted through last_insert_rowid(). That is how result
                            // carries the id the database assigned.
                            sqlContent += ";select * from m_preset_group where m_preset_group_id = last_insert_rowid();";
                            var insertedReader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                            if (insertedReader.Read())
                            {
                                result = new PresetGroup(insertedReader);
                                insertedReader.Close();
                            }
                            // The commit follows the read-back. An exception before this point
                            // rolls the insert back, but result can already be set if the
                            // read-back succeeded first.
                            trans.Commit();
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditPresetGroup:" + ex.Message, ELogLevel.ERROR);
                            // The message is logged at ERROR and the stack trace only at DEBUG,
                            // the same pattern used by every write method here.
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                //edit the select row
                if (method == "edit")
                {
                    // Edit and remove both require the group to exist and return dbNoRecord
                    // without opening a transaction when it does not.
                    if (!DatabaseControl.ExistRecord("m_preset_group", request.preset_group_id))
                    {
                        conn.Close();
                        dbOperationResult = DbOperationResult.dbNoRecord;
                        prestGroup = result;
                        return dbOperationResult;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            sqlContent = "update m_preset_group set ";
                            sqlContent += "m_preset_group_name='" + EscapeSql(presetGroupNameNow) + "',";
                            sqlContent += "m_preset_group_color='" + EscapeSql(presetGroupColor) + "',";
                            sqlContent += "m_preset_group_position='";
                            sqlContent += string.Join(",", Array.ConvertAll(presetGroupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                            sqlContent += "',";
                            sqlContent += "m_preset_group_thumbnail='" + EscapeSql(presetGroupThumbnail) + "'";
                            // There is no space before where; the closing quote of the thumbnail
                            // literal is what separates the two tokens. Keep that quote directly
                            // before where when changing the column list.
                            sqlContent += "where m_preset_group_id=" + request.preset_group_id.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                            // Reads the updated group row back on the same connection, inside the
                            // transaction, before the preset rows are touched.
                            sqlContent = "select * from m_preset_group where m_preset_group_id = " + request.preset_group_id.ToString() + "";
                            var reader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                            if (reader.Read())
                            {
                                result = new PresetGroup(reader);
                            }
                            // A null presetGroupPresets leaves the stored preset rows as they are.
                            // An empty array deletes them all and inserts none.
                            if (presetGroupPresets != null)
                            {
                                //delete group preset
                                sqlContent = "delete from m_preset_group_preset ";
                                sqlContent += "where m_preset_group_id=" + request.preset_group_id.ToString() + "";
                                DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                                for (int i = 0; i < presetGroupPresets.Length; i++)
                                {
                                    sqlContent = "insert into m_preset_group_preset(m_preset_group_id, m_camera_id,m_preset_index) ";
                                    sqlContent += "values(" + request.preset_group_id.ToString() + ",";
                                    sqlContent += presetGroupPresets[i].camera_id.ToString() + ",";
                                    sqlContent += presetGroupPresets[i].preset_index.ToString() + ")";
                                    // The appended select returns the new row id, but the reader
                                    // is not read here. Only the insert matters.
                                    sqlContent += ";select last_insert_rowid() from m_preset_group_preset;";
                                    DatabaseControl.GetInterance().runSql(conn, sqlContent);
                                }
                            }
                            presetGroupName = presetGroupNameNow;
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                            trans.Commit();
                            // The preset list is attached after the commit, through a separate
                            // GetAllPresetByGroupId call. It therefore shows the rows as stored,
                            // filtered by the current user's camera access.
                            result.presetGroupPreset = GetAllPresetByGroupId(request.preset_group_id);
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditPresetGroup:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                //delete the select row
                if (method == "remove")
                {
                    if (!DatabaseControl.ExistRecord("m_preset_group", request.preset_group_id))
                    {
                        conn.Close();
                        dbOperationResult = DbOperationResult.dbNoRecord;
                        prestGroup = result;
                        return dbOperationResult;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // The group row is deleted first and its preset rows second. Both
                            // deletes share the transaction, so a failure in the second also
                            // undoes the first.
                            sqlContent = "delete from m_preset_group where m_preset_group_id=" + request.preset_group_id.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                            sqlContent = "delete from m_preset_group_preset ";
                            sqlContent += "where m_preset_group_id=" + request.preset_group_id.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                            trans.Commit();
                            presetGroupName = presetGroupNameNow;
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditPresetGroup:" + ex.Message, ELogLevel.ERROR);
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
                dbOperationResult = DbOperationResult.dbOperationErrorConn;
            }
            // Reached after any branch, or after none. result is the read-back row for add and
            // edit, and null for remove.
            prestGroup = result;
            return dbOperationResult;
        }
        /// <summary>
        /// Rewrites only the position column of an existing group. Returns dbNoRecord when
        /// ExistRecord finds no group, and dbOperationErrorConn when there is no connection.
        /// </summary>
        public static DbOperationResult EditPresetGroupPosition(UInt16 groupId, double[] position)
        {
            var dbOperationResult = DbOperationResult.dbOperationErrorOther;
            var conn = DatabaseControl.GetInterance().getConnDB();
            string sqlContent = null;
            // Each coordinate is written with the invariant number format, so the comma only
            // separates coordinates.
            var presetGroupPosition = position == null ? new double[3] { 0.0f, 0.0f, 0.0f } : position;
            if (conn != null)
            {
                if (!DatabaseControl.ExistRecord("m_preset_group", groupId))
                {
                    conn.Close();
                    dbOperationResult = DbOperationResult.dbNoRecord;
                    return dbOperationResult;
                }
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        sqlContent = "update m_preset_group set ";
                        sqlContent += "m_preset_group_position='";
                        sqlContent += string.Join(",", Array.ConvertAll(presetGroupPosition, p => p.ToString(CultureInfo.InvariantCulture)));
                        sqlContent += "'";
                        // As in EditPresetGroup, the closing quote of the position literal stands
                        // directly before where, with no space between them.
                        sqlContent += "where m_preset_group_id=" + groupId.ToString();
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        dbOperationResult = DbOperationResult.dbOperationSussess;
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        dbOperationResult = DbOperationResult.dbOperationErrorOper;
                        CommonHelper.RecLog("DatabaseControl.EditPresetGroupPosition:" + ex.Message, ELogLevel.ERROR);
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
                dbOperationResult = DbOperationResult.dbOperationErrorConn;
            }
            return dbOperationResult;
        }
        /// <summary>
        /// Returns one group's preset rows, each completed with its camera name and preset text.
        /// Returns null when there is no connection or any query throws.
        /// </summary>
        public static PresetGroupPreset[] GetAllPresetByGroupId(UInt16 groupId)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            var lstPresetGroupPreset = new ArrayList();
            PresetGroupPreset[] result = null;
            if (conn != null)
            {
                try
                {
                    var sqlContent = string.Empty;
                    // Users with authority_level 1 see only presets whose camera is linked to them
                    // in m_camera_user. All other users see every preset of the group, as does the
                    // case where no user is set.
                    if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                    {
                        // The intersect keeps the camera ids found both in the group and among the
                        // user's cameras. Joining back to the group rows then returns every
                        // matching preset, so a camera with two presets in the group yields two
                        // rows. This branch selects only m_camera_id and m_preset_index.
                        sqlContent = string.Format("select e.m_camera_id as m_camera_id, e.m_preset_index as m_preset_index from (select m_camera_id from m_preset_group_preset where m_preset_group_id = {0}  intersect", groupId);
                        sqlContent += " select distinct c.m_camera_id as m_camera_id from m_camera c";
                        sqlContent += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                        sqlContent += string.Format(" ) u on c.m_camera_id = u.m_camera_id ) d inner join (select * from m_preset_group_preset where m_preset_group_id = {0} ) e on d.m_camera_id = e.m_camera_id", groupId);
                    }
                    else
                    {
                        sqlContent = string.Format(" select * from m_preset_group_preset where m_preset_group_id = {0}", groupId);
                    }
                    var reader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            lstPresetGroupPreset.Add(new PresetGroupPreset(reader));
                        }
                        result = (PresetGroupPreset[])lstPresetGroupPreset.ToArray(typeof(PresetGroupPreset));
                        reader.Close();
                    }
                    //获取相机名称和预置点名称
                    foreach (var item in result)
                    {
                        // Each preset row costs two extra lookups: first the camera name by
                        // m_camera_id, then the preset text.
                        sqlContent = string.Format("select name from m_camera where m_camera_id = {0}", item.camera_id);
                        var nameReader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                        if (nameReader != null)
                        {
                            if (nameReader.Read())
                            {
                                // A NULL name leaves camera_name unchanged on the model.
                                if (!DBNull.Value.Equals(nameReader["name"]))
                                {
                                    item.camera_name = nameReader["name"].ToString();
                                }

                            }
                        }
                        nameReader.Close();
                        // m_preset keeps one column per preset index and one row per camera, keyed
                        // by the camera id. For example, preset_index 3 on camera 12 reads column
                        // preset_3 from the m_preset row with id 12.
                        sqlContent = string.Format("select preset_{0} from m_preset where m_preset_id = {1}", item.preset_index, item.camera_id);
                        var presetReader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                        if (presetReader != null)
                        {
                            if (presetReader.Read())
                            {
                                // The value is fetched by the same generated column name used in
                                // the select. A NULL value leaves preset unchanged.
                                if (!DBNull.Value.Equals(presetReader[string.Format("preset_{0}", item.preset_index)]))
                                {
                                    item.preset = presetReader[string.Format("preset_{0}", item.preset_index)].ToString();
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetAllPresetByGroupId:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                    // As in GetAllPresetGroup, any failure discards the partial array, so the
                    // caller gets null.
                    result = null;
                }
                finally
                {
                    conn.Close();
                }
            }
            return result;

        }

        /// <summary>
        /// Adds, edits or removes a single group-preset row. On add, groupId is the owning group.
        /// On edit and remove, the SQL matches groupId against m_preset_group_preset_id, the row's
        /// own id, and an edited row stays in its group.
        /// </summary>
        public static DbOperationResult EditGroupPreset(PresetGroupPreset request, string method, UInt16 groupId)
        {
            // Each branch checks existence with ExistRecord on m_preset_group_preset using
            // groupId. Add is refused when a row exists; edit and remove return dbNoRecord when
            // none does.
            var dbOperationResult = DbOperationResult.dbOperationErrorOther;
            var conn = DatabaseControl.GetInterance().getConnDB();
            string sqlContent = null;
            // The three values are converted to text once, up front. They come from numeric
            // ToString calls, so they are written unquoted into every branch's SQL.
            var presetGroupId = groupId.ToString();
            var presetCameraId = request.camera_id.ToString();
            var presetPresetIndex = request.preset_index.ToString();
            if (conn != null)
            {
                //add a record
                if (method == "add")
                {
                    if (DatabaseControl.ExistRecord("m_preset_group_preset", groupId))
                    {
                        conn.Close();
                        return DbOperationResult.dbOperationErrorOperInvalid;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            sqlContent = "insert into m_preset_group_preset(m_preset_group_id, m_camera_id,m_preset_index) ";
                            sqlContent += "values(" + presetGroupId + ",";
                            sqlContent += presetCameraId + ",";
                            sqlContent += presetPresetIndex + ")";
                            sqlContent += ";select last_insert_rowid() from m_preset_group_preset;";
                            // The appended select returns the new row id, which is not read;
                            // callers learn only the status.
                            DatabaseControl.GetInterance().runSql(conn, sqlContent);
                            trans.Commit();
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditGroupPreset:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                //edit the select row
                if (method == "edit")
                {
                    if (!DatabaseControl.ExistRecord("m_preset_group_preset", groupId))
                    {
                        conn.Close();
                        dbOperationResult = DbOperationResult.dbNoRecord;
                        return dbOperationResult;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            sqlContent = "update m_preset_group_preset set ";
                            sqlContent += "m_camera_id=" + presetCameraId + ",";
                            sqlContent += "m_preset_index=" + presetPresetIndex;
                            sqlContent += " where m_preset_group_preset_id=" + groupId.ToString();
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                            // The status is set before the commit. If the commit throws, the catch
                            // overwrites it with dbOperationErrorOper.
                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditGroupPreset:" + ex.Message, ELogLevel.ERROR);
                            CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }

                }
                //delete the select row
                if (method == "remove")
                {
                    if (!DatabaseControl.ExistRecord("m_preset_group_preset", groupId))
                    {
                        conn.Close();
                        dbOperationResult = DbOperationResult.dbNoRecord;
                        return dbOperationResult;
                    }
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            sqlContent = "delete from m_preset_group_preset ";
                            sqlContent += "where m_preset_group_preset_id=" + groupId.ToString();
                            // Deletes at most the one row with this id; the group and its other
                            // rows are untouched.
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                            dbOperationResult = DbOperationResult.dbOperationSussess;
                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            dbOperationResult = DbOperationResult.dbOperationErrorOper;
                            CommonHelper.RecLog("DatabaseControl.EditGroupPreset:" + ex.Message, ELogLevel.ERROR);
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
                dbOperationResult = DbOperationResult.dbOperationErrorConn;
            }
            return dbOperationResult;

        }
        /// <summary>
        /// Replaces a group's whole preset list. It deletes every row of the group, then inserts
        /// one row per request entry in array order, all in one transaction, so a failed insert
        /// rolls back to the previous list. An empty array leaves the group with no presets. The
        /// group's existence is not checked.
        /// </summary>
        public static DbOperationResult EditGroupPreset(UInt16 preset_group_id, PresetGroupPreset[] request)
        {
            var dbOperationResult = DbOperationResult.dbOperationErrorOther;
            var conn = DatabaseControl.GetInterance().getConnDB();
            string sqlContent = null;
            if (conn != null)
            {
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        //delete group preset
                        sqlContent = "delete from m_preset_group_preset ";
                        sqlContent += "where m_preset_group_id=" + preset_group_id.ToString() + "";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        for (int i = 0; i < request.Length; i++)
                        {
                            sqlContent = "insert into m_preset_group_preset(m_preset_group_id, m_camera_id,m_preset_index) ";
                            sqlContent += "values(" + preset_group_id.ToString() + ",";
                            sqlContent += request[i].camera_id.ToString() + ",";
                            sqlContent += request[i].preset_index.ToString() + ")";
                            sqlContent += ";select last_insert_rowid() from m_preset_group_preset;";
                            DatabaseControl.GetInterance().runSql(conn, sqlContent);
                        }
                        dbOperationResult = DbOperationResult.dbOperationSussess;
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        dbOperationResult = DbOperationResult.dbOperationErrorOper;
                        CommonHelper.RecLog("DatabaseControl.EditGroupPreset:" + ex.Message, ELogLevel.ERROR);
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
                dbOperationResult = DbOperationResult.dbOperationErrorConn;
            }
            return dbOperationResult;

        }

        /// <summary>
        /// Deletes every group of the category along with its preset rows, deletes the category's
        /// camera groups, and resets the category's background and sizing. It returns
        /// dbOperationSussess or dbOperationErrorOper from inside the try and catch.
        /// </summary>
        public static DbOperationResult ClearAllGroupItem(UInt16 categoryId)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        //清空所有组信息
                        var strSql = string.Format("select m_preset_group_id from m_preset_group where m_category_id ={0}", categoryId);
                        DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, strSql);
                        if (reader != null)
                        {
                            // Each preset row and then the group row is deleted by its own id,
                            // while this outer reader is still open on the same connection.
                            while (reader.Read())
                            {
                                var groupId = reader["m_preset_group_id"];
                                //清空组信息列表
                                strSql = string.Format("select m_preset_group_preset_id from m_preset_group_preset where m_preset_group_id ={0}", groupId);
                                var reader1 = DatabaseControl.GetInterance().runSql(conn, strSql);
                                if (reader1 != null)
                                {
                                    while (reader1.Read())
                                    {
                                        var groupItemId = reader1["m_preset_group_preset_id"];
                                        strSql = string.Format("delete from m_preset_group_preset where m_preset_group_preset_id ={0}", groupItemId);
                                        DatabaseControl.GetInterance().runSql(conn, strSql);
                                    }
                                }
                                //清空组信息
                                strSql = string.Format("delete from m_preset_group where m_preset_group_id ={0}", groupId);
                                DatabaseControl.GetInterance().runSql(conn, strSql);
                            }
                        }
                        // Camera groups are removed by category directly, not through the group
                        // ids read above.
                        strSql = string.Format("delete from m_camera_group where m_category_id ={0}", categoryId);
                        DatabaseControl.GetInterance().runSql(conn, strSql);
                        //设置分类默认值
                        strSql = "update m_category set ";
                        strSql += "background_image_path=NULL, ";
                        strSql += "background_image=NULL,";
                        // The add branch of EditPresetGroup takes a new group's colour from
                        // default_color, so groups added after a clear get this colour.
                        strSql += "default_color='#09375a',";
                        strSql += "size=3,";
                        strSql += "camera_size=2";
                        strSql += string.Format(" where m_category_id = {0}", categoryId);
                        DatabaseControl.GetInterance().runSql(conn, strSql);
                        trans.Commit();
                        // Returning from inside the try still runs the finally, so the connection
                        // is closed on both outcomes.
                        return DbOperationResult.dbOperationSussess;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        CommonHelper.RecLog("DatabaseControl.EditGroupPreset:" + ex.Message, ELogLevel.ERROR);
                        CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                        return DbOperationResult.dbOperationErrorOper;

                    }
                    finally
                    {
                        conn.Close();

                    }
                }

            }
            // Reached only when conn is null. A completed call always returns from inside the try
            // or the catch.
            return DbOperationResult.dbOperationErrorConn;
        }
    }
}

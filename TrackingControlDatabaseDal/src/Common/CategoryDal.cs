/*
 * Reads and writes camera view categories: page counts for thumbnail grids, the combined list of
 * built-in and stored categories, paged category lists with their camera ids, add/edit/remove of a
 * category and its links, and per-category display settings. Every public method gets its own
 * connection from DatabaseControl, builds SQL text by concatenation, and closes the connection in
 * a finally block. GetAllCategory shifts stored m_category ids up by 8 so they sit after the
 * built-in view ids, and GetCameraCategoryPageNum shifts them back. The list, edit and settings
 * methods use the raw m_category_id. Exceptions caught in each method are logged through
 * CommonHelper.RecLog and become null, zero or an error code. A successful EditCategory raises
 * DatabaseControl.NotifyFlagCameraCategory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Common;
using System.Collections;

using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Camera.Request;
using TrackingControl.Common.Model.Camera.Response;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Common.Model.Command;
using TrackingControl.Common.Helper;

namespace TrackingControl.Database.Dal.Common
{
    /// <summary>
    /// Holds no fields and only static methods, so calls share nothing but the database and
    /// DatabaseControl's flags.
    /// </summary>
    public class CategoryDal
    {
        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获取相机视角页数
        /// <summary>
        /// Returns how many thumbnail pages a view needs: it counts the cameras that belong to the
        /// view and divides by the thumbnails per page, rounding up.
        /// </summary>
        public static int GetCameraCategoryPageNum(int category, int thumbnailNum)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            int pageNum = 0;

            #region 获取数据
            if (conn != null)
            {
                try
                {
                    string sql;

                    // View ids from 9 upward are stored categories offset by 8, e.g. 10 counts
                    // rows of m_camera_category with m_category_id 2. Ids 4, 5, 7 and 8 filter
                    // m_camera by camera_type. Every other id, including 0 and 6, counts all
                    // cameras.
                    if (category >= 9)
                    {
                        sql = "select count(*) as count from m_camera_category";
                        sql += " where m_category_id=" + (category - 8);
                    }
                    else if (category == 4)
                    {
                        sql = "select count(*) as count from m_camera";
                        sql += " where camera_type = 0";
                    }
                    else if (category == 5)
                    {
                        sql = "select count(*) as count from m_camera";
                        sql += " where camera_type != 0";
                    }
                    else if (category == 7)
                    {
                        sql = "select count(*) as count from m_camera";
                        sql += " where camera_type == 3";
                    }
                    else if (category == 8)
                    {
                        sql = "select count(*) as count from m_camera";
                        sql += " where camera_type == 4";
                    }
                    else
                    {
                        sql = "select count(*) as count from m_camera";
                    }

                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        if (sdr.Read())
                        {
                            // The division is done in double so the ceiling rounds partial pages
                            // up, e.g. 25 cameras with 9 per page gives 25/9 ≈ 2.78, so 3 pages.
                            pageNum = (int)Math.Ceiling((double)Convert.ToInt32(sdr["count"]) / (double)thumbnailNum);
                        }
                        sdr.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A failed query reports zero pages rather than a partial count.
                    pageNum = 0;
                    CommonHelper.RecLog("DatabaseControl.GetCameraCategoryPageNum:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }

            #endregion 获取数据

            // Zero also comes back when no connection could be opened or the reader returned no
            // row.
            return pageNum;
        }
        #endregion

        #region 获取分类信息
        /// <summary>
        /// Builds the category selector: fixed built-in views first, then every row of m_category
        /// in id order. Returns null if the connection, the reader or any step fails.
        /// </summary>
        public static CameraCategory[] GetAllCategory()
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList categoryList = new ArrayList();
            CameraCategory[] categorys = null;

            #region 数据获取

            if (conn != null)
            {
                try
                {
                    // 获取默认分类信息
                    // ALL/Main/Sub
                    categoryList.Add(new CameraCategory(0, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_ALL).ToString()));
                    // Built-in names are the numeric values of MSG_FOR_MULTI_LANGUAGE members
                    // turned into strings, not display text. The id 4 entry is always added; which
                    // of 5, 7 and 8 follow depends on ApplicationType.
                    categoryList.Add(new CameraCategory(4, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_MAIN).ToString()));
                    // With ApplicationType PTZ_PJ_HDVC the list is 0, 4, 6, 7, 8. With any other
                    // value it is 0, 4, 5, 6.
                    object applicationType = System.Configuration.ConfigurationManager.AppSettings["ApplicationType"];
                    if (!applicationType.ToString().Equals("PTZ_PJ_HDVC"))
                    {
                        categoryList.Add(new CameraCategory(5, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_SUB).ToString()));
                    }
                    categoryList.Add(new CameraCategory(6, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_MULTI_LAYOUT).ToString()));
                    if (applicationType.ToString().Equals("PTZ_PJ_HDVC"))
                    {
                        categoryList.Add(new CameraCategory(7, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_USER).ToString()));
                        categoryList.Add(new CameraCategory(8, Convert.ToInt16(MSG_FOR_MULTI_LANGUAGE.TRACKINGCONTROL_CAMERA_CATEGORY_COMPANY).ToString()));
                    }
                    string sql = "select * from m_category order by m_category_id";
                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        while (sdr.Read())
                        {
                            // Adds 8 to each stored id so it cannot collide with the built-in ids
                            // 0 to 8, e.g. m_category_id 1 becomes view 9.
                            // GetCameraCategoryPageNum undoes this shift.
                            categoryList.Add(new CameraCategory((ushort)(Convert.ToUInt16(sdr["m_category_id"]) + 8), sdr["name"].ToString()));
                        }
                        // The array is built only when the reader was obtained, so the built-in
                        // entries alone are never returned.
                        categorys = (CameraCategory[])categoryList.ToArray(typeof(CameraCategory));
                        sdr.Close();
                    }
                    
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetAllCategory:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }

            #endregion 数据获取

            return categorys;
        }
        #endregion

        #region 获取相机视角列表数据
        /// <summary>
        /// Returns one page of stored categories, optionally filtered by a substring of the name,
        /// each with the sorted ids of its cameras. Returns null on any failure.
        /// </summary>
        public static MCameraCategory[] GetCategoryList(ushort page, string query, ushort dataNum)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList categoryList = new ArrayList();
            MCameraCategory[] categorys = null;

            if (conn != null)
            {
                try
                {
                    #region 取分类信息

                    string sql = "select * from m_category";
                    // An empty or null query skips the filter. Otherwise the escaped text is
                    // matched anywhere in the name through LIKE '%...%'.
                    if (query != null && query != "")
                    {
                        sql = sql + " where name like '%" + EscapeSql(query) + "%'";
                    }

                    sql += " order by m_category_id";
                    // Paging is zero-based: page 2 with dataNum 10 yields limit 10 offset 20, i.e.
                    // rows 21 to 30 in id order.
                    sql = sql + " asc limit " + dataNum;
                    // page * dataNum is computed as int from two ushorts.
                    sql = sql + " offset " + (page * dataNum);

                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        while (sdr.Read())
                        {
                            categoryList.Add(new MCameraCategory(sdr));
                        }
                        sdr.Close();

                        #endregion 取分类信息

                        #region 取摄像头

                        // A single list is reused for every category and cleared after each one,
                        // so ids never carry over between categories.
                        ArrayList ids = new ArrayList();
                        for (int i = 0; i < categoryList.Count; i++)
                        {
                            MCameraCategory category = (MCameraCategory)categoryList[i];

                            sql = "select m_camera_id from m_camera_category";
                            sql = sql + " where m_category_id=" + category.id;

                            sql += " order by m_camera_id";

                            // Runs one query per category on the same connection after the first
                            // reader is closed, so a page of N categories costs N+1 queries.
                            sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                            if (sdr != null)
                            {
                                while (sdr.Read())
                                {
                                    ids.Add(Convert.ToInt32(sdr["m_camera_id"]));
                                }
                                category.SetCameraID((int[])ids.ToArray(typeof(int)));
                                // Stores the updated item back into the list by index.
                                categoryList[i] = category;
                                ids.Clear();
                                sdr.Close();
                            }
                        }

                        // Reached only when the first reader was obtained. If a later per-category
                        // reader is null, that category keeps whatever camera ids it was built
                        // with.
                        categorys = (MCameraCategory[])categoryList.ToArray(typeof(MCameraCategory));

                        #endregion 取摄像头
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetCategoryList:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                    // Discards any categories already read, so callers see either a full page or
                    // null.
                    categorys = null;
                }
                finally
                {
                    conn.Close();
                }
            }

            return categorys;
        }
        #endregion

        #region 视角编辑
        /// <summary>
        /// 视角编辑
        /// </summary>
        /// <param name="request">视角语句</param>
        /// <param name="method">方法add/edit/remove</param>
        /// <returns></returns>
        public static DbOperationResult EditCategory(MCameraCategory request, string method)
        {
            // ret starts as ERROR, so a method string other than add, edit or remove comes back as
            // ERROR, as does an add whose new-id query returns no row.
            DbConnection conn;
            DbOperationResult ret = DbOperationResult.ERROR;
            conn = DatabaseControl.GetInterance().getConnDB();
            string sql = null;

            if (conn != null)
            {
                #region 新建
                if (method == "add")
                {

                    //同名视角检查
                    if (DatabaseControl.ExistRecord(request.id, "m_category", "name", request.name))
                    {
                        // The duplicate-name check runs before any transaction opens. A match
                        // closes the connection and returns CAMERA_CATEGORY_EXIST.
                        conn.Close();
                        ret = DbOperationResult.CAMERA_CATEGORY_EXIST;
                        return ret;
                    }


                    // The category row and its camera links are written in one transaction, so a
                    // failed link insert also undoes the new category.
                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            sql = "insert into m_category(name) ";
                            sql = sql + "values('" + EscapeSql(request.name) + "') ";
                            // The insert and SQLite's last_insert_rowid() run as one batch, and
                            // the returned id is the key for the link rows.
                            sql += ";select last_insert_rowid() from m_category;";

                            DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                            if (sdr.Read())
                            {
                                int categroyId = Convert.ToInt32(sdr[0]);
                                sdr.Close();

                                if (request.camera_id_list.Length > 0)
                                {
                                    sql = "insert into m_camera_category(m_category_id, m_camera_id) values ";

                                    for (int i = 0; i < request.camera_id_list.Length; i++)
                                    {
                                        // Builds a single multi-row insert, e.g. new id 7 with
                                        // cameras [3, 5] gives values (7,3),(7,5). The comma is
                                        // left off after the last tuple.
                                        sql = sql + "(" + categroyId + "," + request.camera_id_list[i] + ")";
                                        if (i != request.camera_id_list.Length - 1)
                                        {
                                            sql += ",";
                                        }
                                    }
                                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                                    ret = DbOperationResult.OK;
                                }
                                else 
                                {
                                    ret = DbOperationResult.OK;
                                }
                                // The commit sits inside the Read branch. If no id row comes back,
                                // nothing is committed and ret stays ERROR.
                                tran.Commit();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception undoes the whole add, and the call returns
                            // DATABASE_ERROR, so no success notification is raised.
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditCategory:" + ex.Message, LOG_TYPE.EXCEPTION);
                            CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.SEVERITY);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                #endregion
                #region 编辑
                // Edit checks for a name clash with another category first, then checks that the
                // category exists, returning before the transaction on either failure.
                if (method == "edit")
                {

                    //同名视角检查
                    if (DatabaseControl.ExistRecord(request.id, "m_category", "name", request.name))
                    {
                        conn.Close();
                        ret = DbOperationResult.CAMERA_CATEGORY_EXIST;
                        return ret;
                    }

                    //存在检查
                    if (DatabaseControl.ExistRecord("m_category", request.id) == false)
                    {
                        conn.Close();
                        ret = DbOperationResult.CAMERA_CATEGORY_NOT_FIND;
                        return ret;
                    }

                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            sql = "update m_category set ";
                            sql = sql + "name='" + EscapeSql(request.name) + "' ";
                            sql = sql + "where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            // The camera links are replaced wholesale: all existing links are
                            // deleted and the request's list is reinserted, so an empty list
                            // leaves the category with no cameras.
                            sql = "delete from m_camera_category where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            if (request.camera_id_list.Length > 0)
                            {
                                sql = "insert into m_camera_category(m_category_id, m_camera_id) values ";

                                for (int i = 0; i < request.camera_id_list.Length; i++)
                                {
                                    sql = sql + "(" + request.id + "," + request.camera_id_list[i] + ")";
                                    if (i != request.camera_id_list.Length - 1)
                                    {
                                        sql = sql + ",";
                                    }
                                }
                                DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                                ret = DbOperationResult.OK;
                            }
                            else 
                            {
                                ret = DbOperationResult.OK;
                            }
                            // Collects every distinct camera used by presets in this category's
                            // preset groups, so presets of cameras removed from the category can
                            // be pruned.
                            sql = String.Format("select distinct c.m_camera_id as m_camera_id from m_preset_group_preset c inner join m_preset_group g on c.m_preset_group_id = g.m_preset_group_id where g.m_category_id = {0}", request.id);
                            List<int> cameraIdArray = new List<int>();
                            DbDataReader dataReader = DatabaseControl.GetInterance().runSql(conn, sql);
                            if (dataReader != null)
                            {
                                while (dataReader.Read())
                                {
                                    cameraIdArray.Add(Convert.ToInt32(dataReader["m_camera_id"]));
                                }
                            }
                            // Cameras used by presets but absent from the new list lose their
                            // presets in this category's groups, e.g. presets on {1, 2, 3} with
                            // new list {2, 3} deletes only camera 1's presets.
                            foreach (int camerId in cameraIdArray.Except(request.camera_id_list))
                            { 
                                sql = string.Format("delete from m_preset_group_preset where m_camera_id={0} and m_preset_group_id in (select m_preset_group_id from m_preset_group where m_category_id = {1})", camerId, request.id);
                                DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                            }
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditCategory:" + ex.Message, LOG_TYPE.EXCEPTION);
                            CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.SEVERITY);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }

                }
                #endregion
                #region 删除
                // Remove needs only the existence check. A missing id returns
                // CAMERA_CATEGORY_NOT_FIND without opening a transaction.
                if (method == "remove")
                {
                    //存在检查
                    if (DatabaseControl.ExistRecord("m_category", request.id) == false)
                    {
                        conn.Close();
                        ret = DbOperationResult.CAMERA_CATEGORY_NOT_FIND;
                        return ret;
                    }

                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Rows are deleted dependents-first within one transaction: camera
                            // links, the category, presets of each preset group, the preset
                            // groups, then camera groups.
                            sql = "delete from m_camera_category where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                            sql = "delete from m_category ";
                            sql = sql + "where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            sql = "select m_preset_group_id from m_preset_group ";
                            sql = sql + "where m_category_id=" + request.id;
                            // The group ids must be read before m_preset_group is deleted below,
                            // because each group's presets are deleted by group id while the
                            // reader is still open.
                            DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                            if (sdr != null)
                            {
                                while (sdr.Read())
                                {
                                    sql = "delete from m_preset_group_preset ";
                                    sql = sql + "where m_preset_group_id=" + sdr["m_preset_group_id"];
                                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                                }
                            }

                            sql = "delete from m_preset_group ";
                            sql = sql + "where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            sql = "delete from m_camera_group ";
                            sql = sql + "where m_category_id=" + request.id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            ret = DbOperationResult.OK;
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditCategory:" + ex.Message, LOG_TYPE.EXCEPTION);
                            CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.SEVERITY);
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }

                }
                #endregion
            }
            else 
            {
                // A connection failure skips every branch and reports CONNECT_TO_DATABSE_ERROR.
                ret = DbOperationResult.CONNECT_TO_DATABSE_ERROR;
            }
            if (ret == DbOperationResult.OK)
            {
                // Only an OK result raises the change flag, so failed or rejected edits leave it
                // as it was.
                DatabaseControl.NotifyFlagCameraCategory = true;
            }

            return ret;
        }
        #endregion


        #region 获取指定视角设置
        /// <summary>
        /// Reads one category's display settings: colour, group size, camera size and background
        /// image fields. Returns null if the row is missing or anything fails.
        /// </summary>
        public static PresetGroupSetting GetCategorySetting(ushort categoryId)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            PresetGroupSetting setting = null;

            if (conn != null)
            {
                try
                {
                    string sql = null;

                    sql = "select default_color,size,camera_size,background_image_path,background_image from m_category";
                    // The ushort id is written as a quoted literal, e.g. where m_category_id='3'.
                    sql = sql + " where m_category_id='" + categoryId + "' ";

                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        if (sdr.Read())
                        {
                            string group_setting_color = sdr["default_color"].ToString();
                            // The sizes are parsed from text and then narrowed to ushort in the
                            // constructor call below.
                            int groupSizeTmp = Convert.ToInt32(sdr["size"].ToString());
                            int cameraSizeTmp = Convert.ToInt32(sdr["camera_size"].ToString());
                            string group_backgroud_image_path = sdr["background_image_path"].ToString();
                            string backgroundImageTmp = sdr["background_image"].ToString();

                            // The constructor takes the background image before its path, the
                            // reverse of the order in the select list.
                            setting = new PresetGroupSetting(group_setting_color, (ushort)groupSizeTmp, (ushort)cameraSizeTmp, backgroundImageTmp, group_backgroud_image_path);
                        }
                        sdr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CategoryDal.GetCategorySetting:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }
            // Null means no connection, no matching row or a caught exception, and the caller
            // cannot tell these apart.
            return setting;
        }
        #endregion

        #region 设置指定视角设置
        /// <summary>
        /// Updates one category's settings in one of two modes chosen by which fields the setting
        /// carries. Returns OK once the statement runs, whether or not a row matched.
        /// </summary>
        public static DbOperationResult SetCategorySetting(ushort categoryId, PresetGroupSetting setting)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            DbOperationResult ret = DbOperationResult.ERROR;

            if (conn != null)
            {
                try
                {
                    string sql = "update m_category set ";

                    // When both background fields are non-null, only the background path and image
                    // are written. Otherwise only colour, size and camera size are written, so one
                    // call never changes both groups.
                    if (setting.group_backgroud_image_path != null && setting.group_backgroud_image != null)
                    {
                        sql = sql + "background_image_path='" + EscapeSql(setting.group_backgroud_image_path) + "', ";
                        sql = sql + "background_image='" + EscapeSql(setting.group_backgroud_image) + "'";
                    }
                    else
                    {
                        sql = sql + "default_color='" + EscapeSql(setting.group_setting_color) + "', ";
                        sql = sql + "size=" + setting.group_setting_size + ", ";
                        sql = sql + "camera_size=" + setting.group_setting_camera_size;
                    }

                    // The id is unquoted here, unlike the quoted form used by GetCategorySetting.
                    sql = sql + "  where m_category_id=" + categoryId + "";

                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                    ret = DbOperationResult.OK;
                }
                catch (Exception ex)
                {
                    // A null setting also ends here, because reading its fields throws inside the
                    // try.
                    ret = DbOperationResult.DATABASE_ERROR;
                    CommonHelper.RecLog("CategoryDal.SetCategorySetting:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }
            return ret;
        }
        #endregion
    }
}

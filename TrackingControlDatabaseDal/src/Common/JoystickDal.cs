/*
 * Stores and looks up joystick-to-camera assignments in m_camera_joystick. It lists all rows,
 * adds, edits or removes one row, maps a joystick id to its camera and zoom mode, checks whether a
 * joystick id is taken, rewrites a column value across rows, and clears the table. Each method
 * takes its own connection from DatabaseControl, builds SQL by concatenating values escaped with
 * EscapeSql, and closes the connection in finally. Writes run inside a transaction that is rolled
 * back on exception. Read methods return sentinels or null, and write methods return error codes
 * or false, instead of throwing.
 */
using System;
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
    /// Holds only static helpers and the axis enum. No state is kept between calls.
    /// </summary>
    public class JoystickDal
    {
        /// <summary>
        /// Joystick axis use, as stored in m_shortcut.joystick and m_camera_joystick.zoom_control
        /// </summary>
        public enum JOYSTICK_AXIS
        {
            PAN_SPEED = 0,
            TILT_SPEED = 1,
            ZOOM_SPEED = 2,
            ZOOMCONTROLLER = 3,
            ZOOM_CONTROLLER_REVERSE = 4
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal, e.g. it's becomes
        /// it''s; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a column name in double quotes and doubles any inner double quote, so zoom"x
        /// becomes "zoom""x". Null is treated as an empty name.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        #region 获取全部摇杆信息
        /// <summary>
        /// Maps every m_camera_joystick row, in id order, to an MJoystickCamera through its reader
        /// constructor. Returns null if the connection or reader is missing or any row fails to
        /// map.
        /// </summary>
        public static MJoystickCamera[] GetAllJoystick()
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList joystickList = new ArrayList();
            MJoystickCamera[] joystickCamera = null;

            #region 数据获取

            if (conn != null)
            {
                try
                {
                    // 获取摇杆信息
                    string sql = "select * from m_camera_joystick order by m_camera_joystick_id";
                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        while (sdr.Read())
                        {
                            joystickList.Add(new MJoystickCamera(sdr));
                        }
                        // An empty table gives an empty array, not null.
                        joystickCamera = (MJoystickCamera[])joystickList.ToArray(typeof(MJoystickCamera));
                        sdr.Close();
                    }
                }
                catch (Exception ex)
                {
                    joystickCamera = null;
                    CommonHelper.RecLog("DatabaseControl.GetAllUserAuthority:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }

            #endregion 数据获取

            return joystickCamera;
        }
        #endregion

        #region 编辑摇杆信息
        /// <summary>
        /// Adds, edits or removes one joystick row according to method. ret starts as ERROR, so any
        /// other method string returns ERROR, as does an add whose id query returns no row.
        /// </summary>
        public static DbOperationResult EditJoystickCamera(MJoystickCamera request, string method)
        {
            DbConnection conn;
            DbOperationResult ret = DbOperationResult.ERROR;
            conn = DatabaseControl.GetInterance().getConnDB();
            string sql = null;
            if (conn != null)
            {
                #region 新建
                if (method == "add")
                {
                    // The duplicate check compares m_camera_joystick_id against the request's own
                    // Id. A match returns CAMERA_USER_EXIST before the transaction opens.
                    if (DatabaseControl.ExistRecord(request.Id, "m_camera_joystick", "m_camera_joystick_id", request.Id))
                    {
                        conn.Close();
                        ret = DbOperationResult.CAMERA_USER_EXIST;
                        return ret;
                    }
                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            sql = "insert into m_camera_joystick(zoom_control, joystick_name, joystick_id,usb_number,m_camera_id) ";
                            // ZoomControl and CameraId go in unquoted, and the three text fields
                            // are escaped and quoted.
                            sql += String.Format("values({0},'{1}','{2}','{3}',{4})", request.ZoomControl, EscapeSql(request.JoystickName), EscapeSql(request.JoystickId), EscapeSql(request.UsbNumber), request.CameraId);
                            sql += ";select last_insert_rowid() from m_camera_joystick;";

                            DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                            if (sdr.Read())
                            {
                                // The new row id is read but not kept. Reading it is what gates
                                // the commit below.
                                Convert.ToInt32(sdr[0]);
                                sdr.Close();
                                ret = DbOperationResult.OK;
                                tran.Commit();
                            }
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditJoystickCamera:" + ex.Message, LOG_TYPE.EXCEPTION);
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
                // Edit and remove both return PRIVILEGE_NOT_FIND when the row id does not exist.
                if (method == "edit")
                {

                    //存在检查
                    if (DatabaseControl.ExistRecord("m_camera_joystick", request.Id) == false)
                    {
                        conn.Close();
                        ret = DbOperationResult.PRIVILEGE_NOT_FIND;
                        return ret;
                    }

                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            sql = "update m_camera_joystick set ";
                            // Edit rewrites zoom_control, joystick_name, joystick_id and
                            // m_camera_id but leaves usb_number as it was stored at add time.
                            sql = sql + "zoom_control='" + request.ZoomControl + "',";
                            sql = sql + "joystick_name='" + EscapeSql(request.JoystickName) + "',";
                            sql = sql + "joystick_id='" + EscapeSql(request.JoystickId) + "', ";
                            sql = sql + "m_camera_id=" + request.CameraId + " ";
                            sql = sql + "where m_camera_joystick_id=" + request.Id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                            ret = DbOperationResult.OK;
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditJoystickCamera:" + ex.Message, LOG_TYPE.EXCEPTION);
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
                if (method == "remove")
                {
                    //存在检查
                    if (DatabaseControl.ExistRecord("m_camera_joystick", request.Id) == false)
                    {
                        conn.Close();
                        ret = DbOperationResult.PRIVILEGE_NOT_FIND;
                        return ret;
                    }

                    using (DbTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            // Removes exactly the row with this id. No other table is touched.
                            sql = "delete from m_camera_joystick where m_camera_joystick_id=" + request.Id;
                            DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);

                            ret = DbOperationResult.OK;
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            ret = DbOperationResult.DATABASE_ERROR;
                            CommonHelper.RecLog("DatabaseControl.EditJoystickCamera:" + ex.Message, LOG_TYPE.EXCEPTION);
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
                ret = DbOperationResult.CONNECT_TO_DATABSE_ERROR;
            }
            return ret;
        }
        #endregion

        #region 取得对应摇杆的Camera_id
        /// <summary>
        /// Looks up the camera and zoom mode assigned to a joystick id, returning them as
        /// (cameraId, zoomControl).
        /// </summary>
        public static Tuple<int,int> GetCameraIdByJoystickId(string joystickId)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            // Int32.MaxValue is the "none" value for both items. It is returned when there is no
            // connection, no matching row or an exception.
            int cameraId = Int32.MaxValue;
            int zoomControl = Int32.MaxValue;
            if (conn != null)
            {
                try
                {
                    string sql = null;

                    sql = "select m_camera_id,zoom_control from m_camera_joystick";
                    sql = sql + " where joystick_id='" + EscapeSql(joystickId) + "' ";

                    DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (sdr != null)
                    {
                        // Only the first matching row is used. A NULL camera id maps to
                        // Int32.MaxValue, while zoom_control is read as it is stored.
                        if (sdr.Read())
                        {
                            if (DBNull.Value.Equals(sdr["m_camera_id"]))
                            {
                                cameraId = Int32.MaxValue;
                            }
                            else
                            {
                                cameraId = Convert.ToInt32(sdr["m_camera_id"]);
                            }
                            zoomControl = Convert.ToInt32(sdr["zoom_control"]);
                        }
                        sdr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetCameraIdByJoystickId:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }
            return Tuple.Create(cameraId, zoomControl);
        }
        #endregion

        #region 检查摇杆信息是否存在
        /// <summary>
        /// Reports whether joystickId is already taken. For add any row counts; for edit rows whose
        /// m_camera_joystick_id equals Id are excluded. Any other method, a missing connection or
        /// an error gives false.
        /// </summary>
        public static Boolean checkExistRecord(string joystickId, string cameraId, string Id, string method)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            Boolean exists = false;
            string sql = null;
            if (conn != null)
            {
                try
                {
                    if (method == "add")
                    {
                        sql = "select count(1) count from m_camera_joystick";
                        sql = sql + " where joystick_id='" + EscapeSql(joystickId) + "'";

                        DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                        if (sdr != null)
                        {
                            if (sdr.Read())
                            {
                                // The count is compared as text, so any non-zero count such as "2"
                                // means taken.
                                if ("0".Equals(sdr["count"].ToString()))
                                {
                                    exists = false;
                                }
                                else
                                {
                                    exists = true;
                                }
                            }
                            sdr.Close();
                        }
                    }
                    else if (method == "edit")
                    {
                        sql = "select count(1) count from m_camera_joystick";
                        sql = sql + " where (joystick_id='" + EscapeSql(joystickId) + "') ";
                        // Excluding the row being edited lets a joystick keep its own id without
                        // being reported as a clash.
                        sql = sql + " and m_camera_joystick_id <> '" + EscapeSql(Id) + "'";

                        DbDataReader sdr = DatabaseControl.GetInterance().runSql(conn, sql);
                        if (sdr != null)
                        {
                            if (sdr.Read())
                            {
                                if ("0".Equals(sdr["count"].ToString()))
                                {
                                    exists = false;
                                }
                                else
                                {
                                    exists = true;
                                }
                            }
                            sdr.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetCameraIdByJoystickId:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.EXCEPTION);
                }
                finally
                {
                    conn.Close();
                }
            }
            return exists;
        }
        #endregion

        #region
        /// <summary>
        /// Sets the given column to newValue on every row whose value in that column equals
        /// oldValue, in one transaction.
        /// </summary>
        public static Boolean updateExistRecord(string field, string newValue, string oldValue)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            bool ret;
            string sql = null;
            using (DbTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    sql = "update m_camera_joystick set ";
                    // The column name is quoted as an identifier and the values as escaped
                    // literals, e.g. field usb_number, new 2, old 1 gives update m_camera_joystick
                    // set "usb_number" = '2' where "usb_number" = '1'.
                    sql = sql + QuoteIdentifier(field) + " = '" + EscapeSql(newValue) + "' ";
                    sql = sql + "where " + QuoteIdentifier(field) + " = '" + EscapeSql(oldValue) + "'";
                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                    // True means the statement ran, including when no row held oldValue. False
                    // means it threw and was rolled back.
                    ret = true;
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    ret = false;
                    CommonHelper.RecLog("DatabaseControl.EditJoystickCamera:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.SEVERITY);
                }
                finally
                {
                    conn.Close();
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Deletes every joystick row in one transaction. Returns true on commit, or false after
        /// rollback and logging.
        /// </summary>
        public static Boolean DeleteJoystickList()
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            bool ret;
            string sql = null;
            using (DbTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    sql = "delete from m_camera_joystick ";
                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                    ret = true;
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    ret = false;
                    CommonHelper.RecLog("DatabaseControl.EditJoystickCamera:" + ex.Message, LOG_TYPE.EXCEPTION);
                    CommonHelper.RecLog(ex.StackTrace, LOG_TYPE.SEVERITY);
                }
                finally
                {
                    conn.Close();
                }
            }
            return ret;
        }
    }
}

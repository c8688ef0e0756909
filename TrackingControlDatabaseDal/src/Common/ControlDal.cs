/*
 * Reads and changes the m_control table through the shared DatabaseControl instance; its rows hold
 * a host name, port number and description plus two step-operation settings. Each public method
 * gets its own connection from getConnDB, builds SQL as text with string values passed through
 * EscapeSql, and closes the connection in a finally block. GetControl and GetControlList map rows
 * to MControl objects. EditControl checks for duplicates and existence with
 * DatabaseControl.ExistRecord, then runs one insert, update or delete without a transaction.
 * GetStepOperation and SetStepOperation read and write the two step columns, and errors are logged
 * and returned as null or a DbOperationResult code.
 */
using System;
using System.Data.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Common
{
    /// <summary>
    /// Every member is static and opens its own connection, so calls share no state in this class.
    /// </summary>
    public class ControlDal
    {
        #region データベース操作

        /// <summary>
        /// 制御サーバの情報を取得
        /// </summary>
        /// <returns>制御サーバ情報</returns>
        public static MControl GetControl()
        {
            MControl ctrl = null;
            string hostname = "127.0.0.1";

            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    string sqlCmd = "select * from m_control where host_name='" + hostname + "'";
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                    if (reader != null)
                    {
                        // When several rows share the host name, only the first one read is used.
                        if (reader.Read())
                        {
                            // Raw reader values, which may be DBNull, are passed as they are to
                            // the MControl constructor.
                            ctrl = new MControl(reader["m_control_id"], reader["host_name"], reader["port_no"], reader["description"]);
                        }
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetControl:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                    ctrl = null;
                }
                finally
                {
                    conn.Close();
                }
            }
            // Null means no connection, no matching row or a read error.
            return ctrl;
        }
        /// <summary>
        /// 制御サーバ一覧情報を取得
        /// </summary>
        /// <returns>制御サーバ一覧情報</returns>
        public static MControl[] GetControlList(ushort page, string query, ushort dataNum)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            MControl[] controlArray = null;

            if (conn != null)
            {
                try
                {
                    string sqlCmd = "select * from m_control";
                    if (query != null && query != "")
                    {
                        sqlCmd += " where host_name like '%" + EscapeSql(query) + "%'";
                    }
                    sqlCmd += " order by m_control_id";
                    // page is zero-based: page 2 with dataNum 10 gives limit 10 offset 20, which
                    // is rows 21 to 30 in id order, and dataNum 0 returns no rows.
                    sqlCmd += " asc limit " + dataNum.ToString();
                    sqlCmd += " offset " + (page * dataNum).ToString();
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            arrayList.Add(new MControl(reader["m_control_id"], reader["host_name"], reader["port_no"], reader["description"]));
                        }
                        // A page past the end yields an empty array; null comes back only with no
                        // connection, a null reader or an exception.
                        controlArray = (MControl[])arrayList.ToArray(typeof(MControl));
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.GetControlList:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                    controlArray = null;
                }
                finally
                {
                    conn.Close();
                }
            }
            return controlArray;
        }

        /// <summary>
        /// 制御サーバ情報管理
        /// </summary>
        /// <param name="request">サーバ設定情報</param>
        /// <param name="method">追加、編集、削除</param>
        public static DbOperationResult EditControl(MControl request, string method)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            DbOperationResult result = DbOperationResult.EXECUTE_ERROR;
            if (conn != null)
            {
                try
                {
                    string sqlCmd = null;
                    if (method == "add")
                    {
                        // ホスト名と交流サーバを重複ない判定
                        if (DatabaseControl.ExistRecord(request.id, "m_control", "host_name", request.host_name))
                        {
                            result = DbOperationResult.CROSS_ALREADY_EXIST;
                            // Returning inside try still runs the finally block, so the connection
                            // is closed on each early exit.
                            return result;
                        }

                        sqlCmd = "insert into m_control(host_name, port_no, description) ";
                        sqlCmd += "values('" + EscapeSql(request.host_name) + "',";
                        sqlCmd += request.port_no.ToString() + ",";
                        sqlCmd += "'" + EscapeSql(request.description) + "')";
                        // result is set to TABLE_LOCKED before running, and becomes
                        // EXECUTE_SUCCESS only after runSqlNonQuery returns without throwing,
                        // whatever number of rows it reports.
                        result = DbOperationResult.TABLE_LOCKED;
                    }
                    if (method == "edit")
                    {

                        // ホスト名と交流サーバが重複ある場合
                        if (DatabaseControl.ExistRecord(request.id, "m_control", "host_name", request.host_name))
                        {
                            result = DbOperationResult.CROSS_ALREADY_EXIST;
                            return result;
                        }

                        // 既に存在ない判定
                        if (!DatabaseControl.ExistRecord("m_control", request.id))
                        {
                            result = DbOperationResult.NOT_EXIST;
                            return result;
                        }
                        sqlCmd = "update m_control set ";
                        sqlCmd += "host_name='" + EscapeSql(request.host_name) + "',";
                        sqlCmd += "port_no=" + request.port_no.ToString() + ",";
                        sqlCmd += "description='" + EscapeSql(request.description) + "'";
                        sqlCmd += "where m_control_id=" + request.id.ToString();
                        result = DbOperationResult.TABLE_LOCKED;
                    }
                    if (method == "remove")
                    {
                        // 既に存在ない判定
                        if (!DatabaseControl.ExistRecord("m_control", request.id))
                        {
                            result = DbOperationResult.NOT_EXIST;
                            return result;
                        }

                        sqlCmd = "delete from m_control ";
                        sqlCmd += "where m_control_id=" + request.id.ToString();
                        result = DbOperationResult.TABLE_LOCKED;
                    }
                    // An unknown method leaves sqlCmd null, nothing runs, and EXECUTE_ERROR is
                    // returned.
                    if (sqlCmd != null)
                    {
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd);
                        result = DbOperationResult.EXECUTE_SUCCESS;
                    }
                }
                catch (Exception ex)
                {
                    result = DbOperationResult.TABLE_LOCKED;
                    CommonHelper.RecLog("DatabaseControl.EditControl:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            else
            {
                // A missing connection is reported here as TABLE_LOCKED, not DB_CONNECT_ERROR as
                // in the camera group methods.
                result = DbOperationResult.TABLE_LOCKED;
            }
            return result;
        }

        /// <summary>
        /// 連動動作ステップ情報取得
        /// </summary>
        /// <returns>連動動作ステップ情報</returns>
        public static int[] GetStepOperation()
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            int[] stepOperations = null;
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            if (conn != null)
            {
                try
                {
                    // There is no where clause, so both values come from the first row returned.
                    string sqlCmd = "select presetlist_step_operation,parliament_step_operation from m_control";
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                    if (reader != null)
                    {
                        if (reader.Read())
                        {
                            // The order is fixed: index 0 holds the preset list step and index 1
                            // the parliament step; Convert.ToInt32 throws on DBNull, which ends in
                            // the catch with a null result.
                            arrayList.Add(Convert.ToInt32(reader["presetlist_step_operation"]));
                            arrayList.Add(Convert.ToInt32(reader["parliament_step_operation"]));
                        }
                        // With no rows the result is an empty array, not null.
                        stepOperations = (int[])arrayList.ToArray(typeof(int));
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    // An exception leaves stepOperations null, the same value as with no
                    // connection.
                    CommonHelper.RecLog("ControlDal.GetStepOperation:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return stepOperations;
        }


        /// <summary>
        /// 連動動作ステップ情報設定
        /// </summary>
        /// <returns>実行結果</returns>
        public static DbOperationResult SetStepOperation(ushort moduleType, int state)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            DbOperationResult result = DbOperationResult.EXECUTE_ERROR;
            if (conn != null)
            {
                try
                {
                    string sqlCmd = null;
                    // moduleType 0 selects the preset list column; every other value, not just 1,
                    // selects the parliament column.
                    if (moduleType == 0)
                    {
                        // Neither update has a where clause, so the column is set on every
                        // m_control row.
                        sqlCmd = "update m_control set presetlist_step_operation = " + state.ToString();
                    }
                    else
                    {
                        sqlCmd = "update m_control set parliament_step_operation = " + state.ToString();
                    }
                    if (sqlCmd != null)
                    {
                        // The return of runSqlNonQuery is treated as a row count: zero changed
                        // rows, for example in an empty table, is reported as TABLE_LOCKED.
                        if (DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd) != 0)
                        {
                            result = DbOperationResult.EXECUTE_SUCCESS;
                        }
                        else
                        {
                            result = DbOperationResult.TABLE_LOCKED;
                        }
                        // The connection is closed here and again in finally; closing an already
                        // closed DbConnection is allowed.
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    // An exception leaves result at EXECUTE_ERROR.
                    CommonHelper.RecLog("ControlDal.SetStepOperation:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// SQL文字列リテラル用のエスケープ
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}

/*
 * Reads the first row of m_shortcut and updates its columns. One method handles keyboard and
 * joystick shortcuts, the other the image capture device settings. Each chooses an action from its
 * method string, takes a connection from DatabaseControl, closes it in a finally block, and
 * returns a tuple of status and model. The updates have no where clause, so they write every row
 * of the table. After an edit, the returned model holds only the value just written.
 */
using System;
using System.Data.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Common
{
    public class ShortCutDal
    {
        /// <summary>
        /// Doubles each single quote so the text fits inside a quoted SQL literal. Null stays null
        /// and concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// "get" returns the first row's keyboard and joystick values, or a null model when the
        /// table is empty. "editKeyboard" and "editJoystick" each write one column and echo the
        /// value given. An unmatched method string, or a missing connection, returns
        /// dbOperationErrorOther with null.
        /// </summary>
        public static Tuple<DbOperationResult, MShortcut> EditShortcut(object keyboard, object joystick, string method)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            MShortcut shortcut = null;
            var result = DbOperationResult.dbOperationErrorOther;
            MShortcut _result = null;
            if (conn != null)
            {
                try
                {
                    string sqlContent = null;
                    if (method == "get")
                    {
                        sqlContent = "select * from m_shortcut";
                        DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                        if (reader != null)
                        {
                            if (reader.Read())
                            {
                                shortcut = new MShortcut(reader["keyboard"], reader["joystick"]);
                            }
                            reader.Close();
                        }
                        result = DbOperationResult.dbOperationSussess;
                        _result = shortcut;
                    }
                    if (method == "editKeyboard")
                    {
                        sqlContent = "update m_shortcut set ";
                        // A null keyboard concatenates as empty text, so the column is set to an
                        // empty string rather than NULL.
                        sqlContent += "keyboard='" + (keyboard != null ? EscapeSql(keyboard.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                        _result = new MShortcut(keyboard, null);
                    }
                    if (method == "editJoystick")
                    {
                        sqlContent = "update m_shortcut set ";
                        sqlContent += "joystick='" + (joystick != null ? EscapeSql(joystick.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                        _result = new MShortcut(null, joystick);
                    }
                }
                catch (Exception ex)
                {
                    result = DbOperationResult.dbOperationErrorOper;
                    // On failure the model falls back to shortcut. That is null unless the get
                    // branch had already read the row.
                    _result = shortcut;
                    CommonHelper.RecLog("DatabaseControl.EidtShortcut:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return new Tuple<DbOperationResult, MShortcut>(result, _result);
        }
        /// <summary>
        /// Follows the same pattern for the capture device columns, which live in the same
        /// m_shortcut table. "get" reads all four columns from the first row. Each edit writes one
        /// column and returns a model whose other fields are null or 0.
        /// </summary>
        public static Tuple<DbOperationResult, MImageCaptureDevice> EditImageCaputreDevice(object sdiRouterAddress, object usbVideoDevice, object usbVideoResolution, object usbVideoFrameReate, string method)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            MImageCaptureDevice imageCaptureDevice = null;
            var result = DbOperationResult.dbOperationErrorOther;
            MImageCaptureDevice _result = null;
            if (conn != null)
            {
                try
                {
                    string sqlContent = null;
                    if (method == "get")
                    {
                        sqlContent = "select * from m_shortcut";
                        DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlContent);
                        if (reader != null)
                        {
                            if (reader.Read())
                            {
                                imageCaptureDevice = new MImageCaptureDevice(reader["sdi_router_address"], reader["usb_video_device"], reader["usb_video_resolution"], reader["usb_video_frame_reate"]);
                            }
                            reader.Close();
                        }
                        result = DbOperationResult.dbOperationSussess;
                        _result = imageCaptureDevice;
                    }
                    if (method == "editSdiRouterAddress")
                    {
                        sqlContent = "update m_shortcut set ";
                        // A null address concatenates as empty text, so the column becomes an
                        // empty string.
                        sqlContent += "sdi_router_address='" + (sdiRouterAddress != null ? EscapeSql(sdiRouterAddress.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                        _result = new MImageCaptureDevice(sdiRouterAddress, null, 0, 0);
                    }
                    if (method == "editUsbVideoDevice")
                    {
                        sqlContent = "update m_shortcut set ";
                        sqlContent += "usb_video_device='" + (usbVideoDevice != null ? EscapeSql(usbVideoDevice.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                        _result = new MImageCaptureDevice(null, usbVideoDevice, 0, 0);
                    }
                    if (method == "editUsbVideoResolution")
                    {
                        // Convert.ToInt32 runs before the update, so a value that is not numeric
                        // leaves the row unchanged and the call reports dbOperationErrorOper.
                        _result = new MImageCaptureDevice(null, null, Convert.ToInt32(usbVideoResolution), 0);
                        sqlContent = "update m_shortcut set ";
                        sqlContent += "usb_video_resolution='" + (usbVideoResolution != null ? EscapeSql(usbVideoResolution.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                    }
                    if (method == "editUsbVideoFrameReate")
                    {
                        // The conversion runs before the update, as for the resolution. For
                        // example, "30" gives 30 and is then stored quoted as '30'. A null value
                        // converts to 0, and the column is set to an empty string.
                        _result = new MImageCaptureDevice(null, null, 0, Convert.ToInt32(usbVideoFrameReate));
                        sqlContent = "update m_shortcut set ";
                        sqlContent += "usb_video_frame_reate='" + (usbVideoFrameReate != null ? EscapeSql(usbVideoFrameReate.ToString()) : null) + "'";
                        DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlContent);
                        result = DbOperationResult.dbOperationSussess;
                    }
                }
                catch (Exception ex)
                {
                    result = DbOperationResult.dbOperationErrorOper;
                    // Like the shortcut method, a failure returns whatever the get branch read,
                    // and null otherwise.
                    _result = imageCaptureDevice;
                    CommonHelper.RecLog("DatabaseControl.EidtShortcut:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return new Tuple<DbOperationResult, MImageCaptureDevice>(result, _result);
        }
    }
}

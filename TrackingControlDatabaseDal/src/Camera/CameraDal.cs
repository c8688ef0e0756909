/*
 * Static data-access methods for cameras, categories, presets, camera images and the single RP
 * camera row, all going through the DatabaseControl connection helper. Each method takes a fresh
 * connection from DatabaseControl and runs its SQL. It copies the rows into arrays, dictionaries
 * or model objects, then closes the connection before returning. Apart from the current user and
 * the checked camera list read from CommonValue, no state is shared between calls, though
 * EditPreset reads what GetPreset returns. Exceptions are logged and turned into null, empty or
 * default results instead of being thrown. Most SQL is assembled as text, with SqlText escaping
 * quoted strings and PresetColumn guarding preset column names, while the transactional writers
 * bind parameters on an SQLiteCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Enum;
using TrackingControl.Database.Dal.Common;

namespace TrackingControl.Database.Dal.Camera
{
    /// <summary>
    /// Has no instance state: every member is static and each call opens and closes its own
    /// connection, so calls depend on one another only through the rows they read and write.
    /// </summary>
    public class CameraDal
    {
        /// <summary>
        /// SQL文字列リテラル用にエスケープする
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' literal: O'Neil
            // becomes O''Neil. Null stays null, which string concatenation then turns into an
            // empty literal ''. Numeric values are appended with ToString and do not pass through
            // here.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// プリセット番号からプリセット列名を作成する
        /// </summary>
        private static string PresetColumn(string num)
        {
            // Column names cannot be bound as SQL parameters, so the number must be one or more
            // ASCII digits before it is spliced in: "12" gives preset_12, while null, "", "-1" or
            // "1a" throw ArgumentException. Leading zeros pass, so "07" gives preset_07, a
            // different name from preset_7.
            if (string.IsNullOrEmpty(num) || !num.All(c => c >= '0' && c <= '9'))
            {
                throw new ArgumentException("Invalid preset number: " + num);
            }
            return "preset_" + num;
        }

        /// <summary>
        /// カメラ情報を取得
        /// </summary>
        /// <returns>カメラIDリスト</returns>
        public static ushort[] GetAllCameraID()
        {
            // Returns an empty array when no connection is available or runSql yields no reader,
            // and null when the query or a conversion throws, so callers must handle both. Ids
            // come back in ascending order.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            ushort[] OutArray = new ushort[0];
            if (conn != null)
            {
                try
                {
                    String sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                    // A user with authority_level 1 sees only cameras linked to their id in
                    // m_camera_user; any other level, or no logged-in user, sees every camera. The
                    // distinct keeps one id per camera even if the user table lists the same pair
                    // more than once.
                    if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                    {
                        sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                        sql += " ) u on c.m_camera_id = u.m_camera_id";
                    }
                    sql += " order by c.m_camera_id";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // Convert.ToUInt16 throws OverflowException for an id above 65535 or
                            // below zero, which lands in the catch and turns the whole result into
                            // null.
                            idList.Add(Convert.ToUInt16(dr["m_camera_id"]));
                        }
                        OutArray = (ushort[])idList.ToArray(typeof(ushort));
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetAllCameraID:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// カテゴリID情報を取得
        /// </summary>
        /// <returns>カテゴリIDリスト</returns>
        public static ushort[] GetAllCategoryID()
        {
            // Lists every category id in ascending order, with no per-user filter. The result
            // starts as an empty array, so no connection or no reader gives an empty result.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            ushort[] OutArray = new ushort[0];
            if (conn != null)
            {
                try
                {
                    String sql = "select m_category_id from m_category";
                    sql += " order by m_category_id";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            idList.Add(Convert.ToUInt16(dr["m_category_id"]));
                        }
                        OutArray = (ushort[])idList.ToArray(typeof(ushort));
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    idList = null;
                    CommonHelper.RecLog("CameraDal.GetAllCategoryID:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// カテゴリ別のカメラIDを取得
        /// </summary>
        /// <returns>カメラIDリスト</returns>
        public static ushort[] GetCameraID(int category, int thumbnailNum, int page)
        {
            // Returns one page of camera ids for a category selector. OutArray starts as null
            // here, so a missing connection yields null rather than the empty array GetAllCameraID
            // gives.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            ushort[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql;

                    // Selectors 9 and above address a category through m_camera_category, shifted
                    // by 8: category 9 reads m_category_id 1 and category 12 reads 4. Lower values
                    // filter m_camera by camera_type instead.
                    if (category >= 9)
                    {
                        category = category - 8;

                        // Distinct collapses any repeat of a camera id that the category link or
                        // the user join could produce.
                        sql = "select distinct c.m_camera_id as m_camera_id from m_camera_category c";
                        if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                        {
                            sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                            sql += " ) u on c.m_camera_id = u.m_camera_id";
                        }
                        sql += " where c.m_category_id=" + category.ToString();
                        sql += " order by c.m_camera_id";
                        // Paging is zero-based: with thumbnailNum 12, page 0 covers rows 0 to 11
                        // and page 2 starts at offset 24. The product page * thumbnailNum is
                        // computed as int.
                        sql += " asc limit " + thumbnailNum.ToString();
                        sql += " offset " + (page * thumbnailNum).ToString();
                    }
                    else
                    {
                        // Selector 4 picks camera_type 0, 5 every type except 0, 7 type 3 and 8
                        // type 4; each branch repeats the same user filter, order and paging, so
                        // only the where clause differs.
                        if (category == 4)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 0";
                            sql += " order by c.m_camera_id";
                            sql += " asc limit " + thumbnailNum.ToString();
                            sql += " offset " + (page * thumbnailNum).ToString();
                        }
                        else if (category == 5)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type != 0";
                            sql += " order by c.m_camera_id";
                            sql += " asc limit " + thumbnailNum.ToString();
                            sql += " offset " + (page * thumbnailNum).ToString();
                        }
                        else if (category == 7)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 3";
                            sql += " order by c.m_camera_id";
                            sql += " asc limit " + thumbnailNum.ToString();
                            sql += " offset " + (page * thumbnailNum).ToString();
                        }
                        else if (category == 8)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 4";
                            sql += " order by c.m_camera_id";
                            sql += " asc limit " + thumbnailNum.ToString();
                            sql += " offset " + (page * thumbnailNum).ToString();
                        }
                        else
                        {
                            // Any other selector below 9, such as 0 to 3, 6 or a negative value,
                            // lists every camera the user may see.
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";

                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " order by c.m_camera_id";
                            sql += " asc limit " + thumbnailNum.ToString();
                            sql += " offset " + (page * thumbnailNum).ToString();
                        }
                    }

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            idList.Add(Convert.ToUInt16(dr["m_camera_id"]));
                        }
                        dr.Close();
                        OutArray = (ushort[])idList.ToArray(typeof(ushort));
                    }
                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetCameraID:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// カテゴリ情報を取得
        /// </summary>
        /// <returns>カメラID,名前が入った配列</returns>
        public static CameraIdAndName[] GetCameraIDAndName(int category)
        {
            // Matches category directly against m_category_id, without the shift of 8 that
            // GetCameraID and GetCategoryCameraList subtract. It applies neither the user filter
            // nor an order by, so rows come in whatever order the database returns.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            CameraIdAndName[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql = "select m_camera.m_camera_id,m_camera.name from m_camera inner join m_camera_category on " +
                        " m_camera.m_camera_id =" + $" m_camera_category.m_camera_id where m_camera_category.m_category_id = {category}";
                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // Each row becomes one CameraIdAndName; a NULL name comes back as an
                            // empty string through DBNull.ToString.
                            idList.Add(new CameraIdAndName(Convert.ToUInt16(dr["m_camera_id"]), dr["name"].ToString()));
                        }
                        dr.Close();
                        OutArray = (CameraIdAndName[])idList.ToArray(typeof(CameraIdAndName));
                    }

                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetCameraIDAndName:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// カテゴリカメラ情報を取得
        /// カメラリストを表示した配列
        /// </summary>
        /// <returns>カメラIDリスト</returns>
        public static ushort[] GetCategoryCameraList(int category)
        {
            // Uses the same selector rules as GetCameraID but returns every matching id without
            // paging. Selector 6 is answered here without any query.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            ushort[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql;
                    if (category >= 9)
                    {
                        category = category - 8;
                        sql = "select distinct c.m_camera_id as m_camera_id from m_camera_category c";
                        if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                        {
                            sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                            sql += " ) u on c.m_camera_id = u.m_camera_id";
                        }
                        sql += " where c.m_category_id=" + category.ToString();
                        sql += " order by c.m_camera_id";
                    }
                    else
                    {
                        if (category == 4)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";
                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 0";
                            sql += " order by c.m_camera_id";
                        }
                        else if (category == 5)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";
                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type != 0";
                            sql += " order by c.m_camera_id";
                        }
                        else if (category == 7)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";
                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 3";
                            sql += " order by c.m_camera_id";
                        }
                        else if (category == 8)
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";
                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " where c.camera_type = 4";
                            sql += " order by c.m_camera_id";
                        }
                        else if (category == 6)
                        {
                            // Selector 6 returns the ids held in CommonValue.CheckedCameraIdList,
                            // and the finally block still closes the connection opened above.
                            // ToArray with typeof(ushort) throws InvalidCastException if the list
                            // holds anything but ushort values, which the catch turns into null.
                            return (ushort[])CommonValue.CheckedCameraIdList.ToArray(typeof(ushort));
                        }
                        else
                        {
                            sql = "select distinct c.m_camera_id as m_camera_id from m_camera c";
                            if (CommonValue.currentUserInfor != null && CommonValue.currentUserInfor.authority_level == 1)
                            {
                                sql += " inner join (select m_camera_id from m_camera_user where m_user_id = " + CommonValue.currentUserInfor.id.ToString();
                                sql += " ) u on c.m_camera_id = u.m_camera_id";
                            }
                            sql += " order by c.m_camera_id";
                        }
                    }

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    while (dr.Read())
                    {
                        idList.Add(Convert.ToUInt16(dr["m_camera_id"]));
                    }
                    dr.Close();
                    OutArray = (ushort[])idList.ToArray(typeof(ushort));
                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetCameraID:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// IPアドレスでカメラIDを検索し、配列で返す
        /// </summary>
        /// <returns></returns>
        public static ushort[] GetAllCameraIdByIpAddress(string ipAddress)
        {
            // Finds every camera registered at the given address, ascending by id, comparing it
            // with the stored text. No connection gives null and no match gives an empty array.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList idList = new ArrayList();
            ushort[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql = "select m_camera_id from m_camera where ip_address = '" + SqlText(ipAddress) + "' order by m_camera_id";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    while (dr.Read())
                    {
                        idList.Add(Convert.ToUInt16(dr["m_camera_id"]));
                    }
                    OutArray = (ushort[])idList.ToArray(typeof(ushort));
                    dr.Close();

                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetAllCameraID:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// Returns the lowest camera id registered at the given address and port. FirstOrDefault on
        /// an empty List&lt;ushort&gt; gives 0, so a search with no match returns 0, not null; null
        /// comes back only when there is no connection or the query throws.
        /// </summary>
        public static ushort? GetSelectCameraIdByIpAddressAndPort(string ipAddress, string port)
        {
            var conn = DatabaseControl.GetInterance().getConnDB();
            var idList = new List<ushort>();

            ushort? cameraId = null;

            if (conn != null)
            {
                try
                {
                    String sql = "select m_camera_id from m_camera where ip_address = '" + SqlText(ipAddress) + "' and port_no = '" + SqlText(port) + "' order by m_camera_id";

                    DbDataReader searchResult = DatabaseControl.GetInterance().runSql(conn, sql);
                    while (searchResult.Read())
                    {
                        idList.Add(Convert.ToUInt16(searchResult["m_camera_id"]));
                    }
                    cameraId = idList.FirstOrDefault();
                    searchResult.Close();
                }
                catch (Exception ex)
                {
                    cameraId = null;
                    CommonHelper.RecLog("CameraDal.GetSelectCameraIdByIpAddressAndPort:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return cameraId;
        }

        /// <summary>
        /// 文字列を配列に変換
        /// </summary>
        /// <param name="arrStr"></param>
        /// <returns></returns>
        static public int[] arrStr2Array(string arrStr)
        {
            // Splits on commas and converts each piece with Convert.ToUInt16, so each piece must
            // be a whole number from 0 to 65535: "1,0,1" gives {1, 0, 1}. An empty piece, as in
            // "1,,2", throws FormatException, a negative or larger value throws OverflowException,
            // and a null string throws NullReferenceException. Both callers in this class run it
            // inside a try block that logs the failure.
            string[] eachStr = arrStr.Split(new char[] { ',' });

            int[] intArr = new int[eachStr.Length];
            for (int i = 0; i < eachStr.Length; i++)
            {
                intArr[i] = Convert.ToUInt16(eachStr[i]);
            }
            return intArr;
        }

        /// <summary>
        /// カメラ設定をDBから取得
        /// </summary>
        /// <param name="cameraID">カメラID</param>
        /// <returns></returns>
        public static CameraSetting GetCameraSetting(int cameraID)
        {
            // Returns null when there is no connection or any column read throws. When no row has
            // the id, it returns a new CameraSetting whose Enable this method never sets; a found
            // row gives a filled setting with Enable true.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            CameraSetting OutInfo = null;
            if (conn != null)
            {
                try
                {
                    OutInfo = new CameraSetting();

                    String sql = "select * from m_camera where m_camera_id='" + cameraID.ToString() + "'";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            OutInfo.Name = dr["name"].ToString();
                            OutInfo.IpAddress = dr["ip_address"].ToString();
                            // A NULL port_no falls back to 4352; otherwise the stored value is
                            // used.
                            if (Equals(dr["port_no"], DBNull.Value))
                            {
                                OutInfo.PortNo = 4352;
                            }
                            else
                            {
                                OutInfo.PortNo = Convert.ToInt32(dr["port_no"]);
                            }
                            // The main login and password are stored AES-encrypted with
                            // AESEncryption.AesKey, the same form EditCamera and UpdataCameraDate
                            // write.
                            OutInfo.Login = AESEncryption.AESDecrypt(dr["login"].ToString(), AESEncryption.AesKey);
                            OutInfo.Password = AESEncryption.AESDecrypt(dr["password"].ToString(), AESEncryption.AesKey);
                            // A NULL sub_name marks the row as having no sub device: every sub
                            // field is cleared and SubPortNo is set to -1. When sub_name is
                            // present, the other sub columns are read as stored, and sub_login and
                            // sub_password are copied without the decryption used for the main
                            // pair.
                            if (Equals(dr["sub_name"], DBNull.Value))
                            {
                                OutInfo.SubName = null;
                                OutInfo.SubIpAddress = null;
                                OutInfo.SubPortNo = -1;
                                OutInfo.SubLogin = null;
                                OutInfo.SubPassword = null;
                            }
                            else
                            {
                                OutInfo.SubName = dr["sub_name"].ToString();
                                OutInfo.SubIpAddress = dr["sub_ip_address"].ToString();
                                OutInfo.SubPortNo = Convert.ToInt32(dr["sub_port_no"]);
                                OutInfo.SubLogin = dr["sub_login"].ToString();
                                OutInfo.SubPassword = dr["sub_password"].ToString();
                            }

                            if (Equals(dr["camera_type"], DBNull.Value))
                            {
                                OutInfo.CameraType = null;
                            }
                            else
                            {
                                OutInfo.CameraType = dr["camera_type"];
                            }
                            if (Equals(dr["frame"], DBNull.Value))
                            {
                                OutInfo.Frame = null;
                            }
                            else
                            {
                                // The direct cast needs frame to be read as a boxed int; any other
                                // boxed type throws InvalidCastException, which the catch turns
                                // into a null result.
                                OutInfo.SetFrame((int)dr["frame"]);
                            }
                            if (Equals(dr["image_path"], DBNull.Value))
                            {
                                OutInfo.ImagePath = null;
                            }
                            else
                            {
                                OutInfo.ImagePath = dr["image_path"].ToString();
                            }

                            // zoom, height and distance are read as unsigned 16-bit values and
                            // angle as signed, so an angle of -30 is accepted while a negative
                            // height throws OverflowException. A NULL in any of these columns
                            // throws InvalidCastException and nulls the result.
                            OutInfo.MaxZoom = Convert.ToUInt16(dr["zoom"]);

                            OutInfo.PositionHeight = Convert.ToUInt16(dr["height"]);
                            OutInfo.PositionDistance = Convert.ToUInt16(dr["distance"]);
                            OutInfo.PositionAngle = Convert.ToInt16(dr["angle"]);

                            //--------------------------- angle_mode
                            int[] values = arrStr2Array((string)dr["angle_mode"]);
                            // angle_mode holds one 0/1 flag per angle, such as "1,0,1", and only 1
                            // becomes true. The (string) cast fails on NULL, and the values are
                            // written into the existing AngleMode array, so more stored values
                            // than the array holds throw IndexOutOfRangeException.
                            for (int i = 0; i < values.Length; i++)
                            {
                                OutInfo.AngleMode[i] = (values[i] == 1 ? true : false);
                            }
                            //--------------------------- angle_zoom
                            values = arrStr2Array((string)dr["angle_zoom"]);
                            for (int i = 0; i < values.Length; i++)
                            {
                                // angle_zoom is the matching list of zoom values, such as "0,0,0",
                                // copied position by position into AngleZoom.
                                OutInfo.AngleZoom[i] = Convert.ToUInt16(values[i]);
                            }

                            OutInfo.Detection = dr["detection"].ToString();
                            OutInfo.Lost = dr["lost"].ToString();
                            OutInfo.LostActionWaitSec = Convert.ToUInt16(dr["lost_action_wait_sec"]);
                            OutInfo.AutoStart = (Convert.ToUInt16(dr["auto_start"]) == 1 ? true : false);
                            OutInfo.Sensitivity = Convert.ToUInt16(dr["sensitivity"]);
                            OutInfo.TemplateMatchingLevel = Convert.ToUInt16(dr["template_matching_level"]);

                            values = arrStr2Array((string)dr["disable_area"]);
                            // disable_area must hold at least four numbers in the order x, y,
                            // width, height, such as "10,20,300,200". Fewer throw and null the
                            // result, and any beyond the fourth are ignored.
                            OutInfo.DisableArea.area_x = values[0];
                            OutInfo.DisableArea.area_y = values[1];
                            OutInfo.DisableArea.area_width = values[2];
                            OutInfo.DisableArea.area_height = values[3];

                            //--------------------------- detect_area
                            values = arrStr2Array((string)dr["detect_area"]);
                            // detect_area is a list of any length copied into DetectArea from
                            // index 0; a value past the end of the array throws.
                            for (int i = 0; i < values.Length; i++)
                            {
                                OutInfo.DetectArea[i] = values[i];
                            }

                            OutInfo.SceneFileName = dr["scene_file_name"].ToString();

                            if (Equals(dr["m_face_recognition_id"], DBNull.Value))
                            {
                                OutInfo.FaceRecognitionID = null;
                            }
                            else
                            {
                                OutInfo.FaceRecognitionID = dr["m_face_recognition_id"];
                            }

                            if (Equals(dr["m_preset_id"], DBNull.Value))
                            {
                                OutInfo.PresetID = null;
                            }
                            else
                            {
                                OutInfo.PresetID = dr["m_preset_id"];
                            }
                            OutInfo.PresetColor = dr["preset_color"].ToString();
                            // Convert.ToInt32 throws InvalidCastException on DBNull, so
                            // image_capture_type and sdi_channel_no must be non-NULL for the read
                            // to succeed.
                            OutInfo.ImageCaptureType = Convert.ToInt32(dr["image_capture_type"]);
                            OutInfo.SdiChannelNo = Convert.ToInt32(dr["sdi_channel_no"]);

                            dr.Close();

                            // Enable is set only after every column has been read, so a setting
                            // returned with Enable true was filled completely.
                            OutInfo.Enable = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OutInfo = null;
                    CommonHelper.RecLog("CameraDal.GetCameraSetting:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutInfo;
        }

        /// <summary>
        /// カメラ情報をDBに登録
        /// </summary>
        /// <param name="cameraID">カメラID</param>
        /// <param name="setting">カメラ設定</param>
        public static void SetCameraSetting(int cameraID, CameraSetting setting)
        {
            // Writes back the name, the address and the tracking fields GetCameraSetting reads.
            // Port, login, password, sub device, camera type, frame, image path, preset colour,
            // capture type and SDI channel are left as stored. Failures are only logged, and the
            // caller gets no result.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    string sql = "update m_camera set ";
                    sql += "name='" + SqlText(setting.Name) + "',";
                    sql += "ip_address='" + SqlText(setting.IpAddress) + "',";

                    sql += "zoom=" + setting.MaxZoom.ToString() + ",";

                    sql += "height=" + setting.PositionHeight.ToString() + ",";
                    sql += "distance=" + setting.PositionDistance.ToString() + ",";
                    sql += "angle=" + setting.PositionAngle.ToString() + ",";

                    sql += "angle_mode='";
                    // string.Join over a bool array gives "True,False,True"; the Replace calls
                    // turn it into "1,0,1", the form GetCameraSetting parses back.
                    sql += string.Join(",", setting.AngleMode).Replace("True", "1").Replace("False", "0");
                    sql += "',";
                    sql += "angle_zoom='";
                    sql += string.Join(",", setting.AngleZoom);
                    sql += "',";
                    sql += "detection='" + SqlText(setting.Detection) + "',";

                    sql += "auto_start=";
                    sql += (setting.AutoStart ? 1 : 0).ToString() + ",";

                    sql += "lost='" + SqlText(setting.Lost) + "',";
                    sql += "lost_action_wait_sec=" + setting.LostActionWaitSec.ToString() + ",";
                    sql += "sensitivity=" + setting.Sensitivity.ToString() + ",";
                    sql += "template_matching_level=" + setting.TemplateMatchingLevel.ToString() + ",";

                    sql += "disable_area='";
                    // DisableArea.ToString() has to give the comma list x,y,width,height, because
                    // GetCameraSetting splits this column into exactly those four positions.
                    sql += setting.DisableArea.ToString();
                    sql += "',";
                    sql += "detect_area='";
                    sql += string.Join(",", setting.DetectArea);
                    sql += "'";

                    // SceneFileName has three cases: an empty string clears the column to NULL,
                    // null leaves the column out of the update so the stored name stays, and any
                    // other text is written.
                    if (setting.SceneFileName == "")
                    {
                        sql += ",scene_file_name=NULL ";
                    }
                    else if (setting.SceneFileName != "" && setting.SceneFileName != null)
                    {
                        sql += ",scene_file_name='" + SqlText(setting.SceneFileName) + "' ";
                    }

                    // FaceRecognitionID and PresetID follow the same pattern: null writes NULL, a
                    // value that converts to a number above 0 is written, and 0 leaves the column
                    // as stored. Convert.ToUInt16 throws for a negative or non-numeric value,
                    // which ends in the catch with nothing written.
                    if (setting.FaceRecognitionID == null)
                    {
                        sql += ",m_face_recognition_id=NULL ";
                    }
                    else if (Convert.ToUInt16(setting.FaceRecognitionID) > 0)
                    {
                        sql += ",m_face_recognition_id=" + Convert.ToUInt16(setting.FaceRecognitionID).ToString();
                    }

                    if (setting.PresetID == null)
                    {
                        sql += ",m_preset_id=NULL ";
                    }
                    else if (Convert.ToUInt16(setting.PresetID) > 0)
                    {
                        sql += ",m_preset_id=" + Convert.ToUInt16(setting.PresetID).ToString();
                    }

                    // Only the row with this id changes; an id that matches no row changes nothing
                    // and is not reported.
                    sql += " where m_camera_id=" + cameraID.ToString();

                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.SetCameraSetting:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
        }


        /// <summary>
        /// 該当カメラの検出対象の速度をIDを
        /// 指定して変更する
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="targetSpeed"></param>
        public static void UpdataTargetSpeedByIndexList(ushort[] idList, ushort targetSpeed)
        {
            // Sets target_speed to one value for each listed camera inside a single transaction.
            // The connection must come from the SQLite provider, because the command is cast to
            // SQLiteCommand. An empty list commits an empty transaction, and a null list throws
            // inside the try and is rolled back.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            // 切断中ではない場合のみ 
            if (conn != null)
            {
                using (var cmd = (System.Data.SQLite.SQLiteCommand)conn.CreateCommand())
                {
                    //SQL文を指定する
                    cmd.CommandText = "update m_camera set target_speed = @targetSpeed where m_camera_id= @cameraId";
                    //トランザクションの作成
                    System.Data.Common.DbTransaction myTransaction = conn.BeginTransaction();

                    try
                    {
                        for (int i = 0; i < idList.Length; i++)
                        {
                            // The same command is reused for every id, and Parameters.Clear after
                            // each execution leaves exactly one @cameraId and one @targetSpeed
                            // bound for the next run.
                            cmd.Parameters.AddWithValue("@cameraId", idList[i]);
                            cmd.Parameters.AddWithValue("@targetSpeed", targetSpeed);

                            cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }
                        //コミット
                        myTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A failed update or commit rolls the whole list back.
                        myTransaction.Rollback();
                        CommonHelper.RecLog("CameraDal.UpdataTargetSpeedByIndexList:" + ex.Message, ELogLevel.ERROR);
                    }
                }
                // The connection is closed after the using block disposes the command, on both the
                // commit path and the rollback path.
                conn.Close();
            }
        }
        /// <summary>
        /// カメラの接続情報を取得
        /// </summary>
        /// <param name="cameraID">カメラIDリスト</param>
        /// <returns></returns>
        public static Dictionary<ushort, ArrayList> GetCameraAddressLoginPassword(ushort[] cameraID)
        {
            // Maps each requested camera id to a six-item ArrayList of strings in fixed order:
            // address, port, decrypted login, decrypted password, camera_type and sub address.
            // Callers read the items by position. Ids with no row are absent from the dictionary,
            // no connection gives an empty dictionary, and an exception gives null.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            Dictionary<ushort, ArrayList> OutInfo = new Dictionary<ushort, ArrayList>();
            if (conn != null)
            {
                try
                {
                    String sql = "select m_camera_id, ip_address, port_no, login, password, camera_type, sub_ip_address from m_camera";
                    // The ids are joined into an in list, so 3, 5 and 8 give in (3,5,8). They are
                    // ushort values, so only digits and commas reach the SQL.
                    sql += " where m_camera_id in (" + string.Join(",", cameraID) + ")";
                    sql += " order by m_camera_id asc";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            ArrayList connectionInfo = new ArrayList();
                            // NULL columns, such as a missing sub address or port, become empty
                            // strings through DBNull.ToString.
                            connectionInfo.Add(dr["ip_address"].ToString());
                            connectionInfo.Add(dr["port_no"].ToString());
                            connectionInfo.Add(AESEncryption.AESDecrypt(dr["login"].ToString(), AESEncryption.AesKey));
                            connectionInfo.Add(AESEncryption.AESDecrypt(dr["password"].ToString(), AESEncryption.AesKey));
                            connectionInfo.Add(dr["camera_type"].ToString());
                            connectionInfo.Add(dr["sub_ip_address"].ToString());
                            OutInfo.Add(Convert.ToUInt16(dr["m_camera_id"]), connectionInfo);
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    OutInfo = null;
                    CommonHelper.RecLog("CameraDal.GetCameraAddress:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutInfo;
        }

        /// <summary>
        /// カメラ情報を取得
        /// </summary>
        /// <param name="page">ページ</param>
        /// <param name="query">名前検索文字列</param>
        /// <param name="dataNum">1ページの件数</param>
        /// <returns>カメラ一覧</returns>
        public static MCamera[] GetCameraList(ushort page, string query, ushort dataNum)
        {
            // Returns one page of cameras ordered by id, narrowed to names containing query when
            // query is neither null nor empty. No connection gives null.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList mList = new ArrayList();
            MCamera[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql = "select * from m_camera";
                    if (query != null && query != "")
                    {
                        // Quotes in the query are escaped, but % and _ keep their meaning in like,
                        // so a query of a_b also matches axb.
                        sql += " where name like '%" + SqlText(query) + "%'";
                    }
                    sql += " order by m_camera_id";
                    sql += " asc limit " + dataNum.ToString();
                    // page is zero-based. With dataNum 20, page 3 starts at row 60. Both values
                    // are ushort and their product is computed as int.
                    sql += " offset " + (page * dataNum).ToString();
                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            MCamera camera = new MCamera(dr);
                            // MCamera(dr) fills the object from the row, and login and password
                            // are then replaced by their decrypted form.
                            camera.login = AESEncryption.AESDecrypt(dr["login"].ToString(), AESEncryption.AesKey);
                            camera.password = AESEncryption.AESDecrypt(dr["password"].ToString(), AESEncryption.AesKey);
                            // Each camera with a thumbnail or main image id costs one extra
                            // ProjectorDal.GetThumbnailImage lookup. The image data string is then
                            // blanked, so the list carries the image records without their
                            // content, and callers needing the picture fetch it separately.
                            if (!string.IsNullOrEmpty(dr["m_thumbnail_id"].ToString()))
                            {
                                camera.thumnail_image = Database.Dal.Projector.ProjectorDal.GetThumbnailImage(Convert.ToInt32(dr["m_thumbnail_id"].ToString()));
                                camera.thumnail_image.thumnail = string.Empty;
                            }

                            if (!string.IsNullOrEmpty(dr["m_main_image_id"].ToString()))
                            {
                                camera.main_thumnail_image = Database.Dal.Projector.ProjectorDal.GetThumbnailImage(Convert.ToInt32(dr["m_main_image_id"].ToString()));
                                camera.main_thumnail_image.thumnail = string.Empty;
                            }
                            mList.Add(camera);
                        }
                        OutArray = (MCamera[])mList.ToArray(typeof(MCamera));
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetCameralList:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// Returns every camera row ordered by id, with login and password decrypted and no paging
        /// or name filter applied. With commandFlg "CheckDb" it reads the database file at dbPath
        /// through getConnImportDB; any other flag reads the main database. Images are not loaded
        /// here.
        /// </summary>
        public static MCamera[] GetCameraAllList(ushort page, string query, ushort dataNum, string commandFlg, string dbPath)
        {
            DbConnection conn = null;
            if (commandFlg == "CheckDb")
            {
                conn = DatabaseControl.GetInterance().getConnImportDB(dbPath);
            }
            else
            {
                conn = DatabaseControl.GetInterance().getConnDB();
            }
            
            ArrayList mList = new ArrayList();
            MCamera[] OutArray = null;
            if (conn != null)
            {
                try
                {
                    String sql = "select * from m_camera";
                    sql += " order by m_camera_id";
                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            MCamera camera = new MCamera(dr);
                            camera.login = AESEncryption.AESDecrypt(dr["login"].ToString(), AESEncryption.AesKey);
                            camera.password = AESEncryption.AESDecrypt(dr["password"].ToString(), AESEncryption.AesKey);
                            mList.Add(camera);
                        }
                        OutArray = (MCamera[])mList.ToArray(typeof(MCamera));
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    OutArray = null;
                    CommonHelper.RecLog("CameraDal.GetCameralList:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutArray;
        }

        /// <summary>
        /// カメラ情報管理
        /// </summary>
        /// <param name="camera">カメラ情報: every field of the row is written (add sets the new id into camera.id)</param>
        /// <param name="method">追加、編集、削除</param>
        public static DbOperationResult EditCamera(MCamera camera, string method)
        {
            // Handles the method strings add, edit and remove. Edit and remove first need an
            // m_camera row with camera.id, checked through ExistRecord before the transaction
            // starts; if it is absent, the method closes the connection and returns
            // DB_RESULT_ERROR without writing. Any other method string commits an empty
            // transaction and returns DB_RESULT_ERROR.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            DbOperationResult OutInt = DbOperationResult.DB_RESULT_ERROR;
            if (conn == null)
            {
                return DbOperationResult.DB_RESULT_ERROR_CONNECT;
            }
            // 既に存在ない判定
            if (method != "add" && !DatabaseControl.ExistRecord("m_camera", camera.id))
            {
                conn.Close();
                return OutInt;
            }
            // columns and the values array below must stay in the same order and length: each name
            // becomes both the SQL column and its @name parameter, and values[i] is bound to
            // columns[i]. Adding a column means adding it in both places.
            string[] columns = { "name", "ip_address", "port_no", "login", "password", "camera_type", "frame", "zoom", "height", "distance",
                "angle_mode", "angle_zoom", "sub_name", "sub_ip_address", "sub_port_no", "sub_login", "sub_password", "image_path",
                "preset_color", "image_capture_type", "sdi_channel_no" };
            using (DbTransaction tran = conn.BeginTransaction())
            using (var cmd = (System.Data.SQLite.SQLiteCommand)conn.CreateCommand())
            {
                try
                {
                    // @m_camera_id is bound for every method; for add it holds the incoming id
                    // until the insert replaces it with the new one.
                    cmd.Parameters.AddWithValue("@m_camera_id", camera.id);
                    if (method == "add" || method == "edit")
                    {
                        // Same formats as GetCameraSetting reads: encrypted login, 1/0 flag and number lists, frame as a number.
                        object[] values = { camera.name, camera.ip_address, camera.port_no,
                            AESEncryption.AESEncrypt(camera.login, AESEncryption.AesKey), AESEncryption.AESEncrypt(camera.password, AESEncryption.AesKey),
                            camera.camera_type, string.IsNullOrEmpty(camera.frame) ? null : (object)Convert.ToInt32(camera.frame),
                            camera.zoom, camera.height, camera.distance,
                            camera.angle_mode == null ? "1,1,1" : string.Join(",", camera.angle_mode),
                            camera.angle_zoom == null ? "0,0,0" : string.Join(",", camera.angle_zoom),
                            camera.sub_name, camera.sub_ip_address, string.IsNullOrEmpty(Convert.ToString(camera.sub_port_no)) ? null : camera.sub_port_no,
                            camera.sub_login, camera.sub_password, camera.image_path, camera.preset_color, camera.image_capture_type, camera.sdi_channel_no };
                        // A null or empty frame is stored as NULL, and a non-numeric one throws
                        // FormatException, which rolls back the whole call. A null angle_mode or
                        // angle_zoom is stored as "1,1,1" or "0,0,0", and a sub_port_no that
                        // converts to an empty string is stored as NULL.
                        for (int i = 0; i < columns.Length; i++)
                        {
                            cmd.Parameters.AddWithValue("@" + columns[i], values[i]);
                        }
                    }
                    if (method == "add")
                    {
                        // The insert and select last_insert_rowid() run as one command, so
                        // ExecuteScalar returns the id of the row just inserted, which is written
                        // back into camera.id for the caller.
                        cmd.CommandText = "insert into m_camera(" + string.Join(", ", columns) + ") values(@" + string.Join(", @", columns) + ");";
                        cmd.CommandText += "select last_insert_rowid();";
                        camera.id = Convert.ToInt32(cmd.ExecuteScalar());
                        // The presets of a camera are the m_preset row whose id is the camera id (EditPreset, GetPresetMap).
                        cmd.Parameters["@m_camera_id"].Value = camera.id;
                        // Both statements run in one command. insert or replace leaves exactly one
                        // m_preset row under the new id, and it is empty: any leftover row with
                        // that id is replaced.
                        cmd.CommandText = "update m_camera set m_preset_id = @m_camera_id where m_camera_id = @m_camera_id;";
                        cmd.CommandText += "insert or replace into m_preset(m_preset_id) values(@m_camera_id);";
                        cmd.ExecuteNonQuery();
                        OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                    }
                    if (method == "edit")
                    {
                        cmd.CommandText = "update m_camera set " + string.Join(", ", columns.Select(c => c + " = @" + c)) + " where m_camera_id = @m_camera_id";
                        // An edit that matches no row reports DB_RESULT_ERROR, skips the image
                        // step below, and still commits with nothing changed.
                        OutInt = cmd.ExecuteNonQuery() != 0 ? DbOperationResult.DB_RESULT_SUCCESS : DbOperationResult.DB_RESULT_ERROR;
                    }
                    if (OutInt == DbOperationResult.DB_RESULT_SUCCESS)
                    {
                        // Images sent with the camera go to m_thumbnail, which ProjectorDal reads.
                        var thumnail = cmd.Parameters.AddWithValue("@thumnail", null);
                        // @thumnail is added once and its value swapped for each image. An image
                        // is stored only when it is present with non-empty data, so on edit an
                        // image sent without data keeps the existing link. Each insert runs in one
                        // command with the update that links it, so last_insert_rowid() points at
                        // that image.
                        foreach (var image in new[] { Tuple.Create("m_thumbnail_id", camera.thumnail_image), Tuple.Create("m_main_image_id", camera.main_thumnail_image) })
                        {
                            if (image.Item2 != null && !string.IsNullOrEmpty(image.Item2.thumnail))
                            {
                                thumnail.Value = image.Item2.thumnail;
                                cmd.CommandText = "insert into m_thumbnail(thumnail) values(@thumnail);";
                                cmd.CommandText += "update m_camera set " + image.Item1 + " = last_insert_rowid() where m_camera_id = @m_camera_id;";
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    if (method == "remove")
                    {
                        // The camera leaves its images, categories, users, groups and presets with it.
                        cmd.CommandText = "delete from m_thumbnail where m_thumbnail_id in (select m_thumbnail_id from m_camera where m_camera_id = @m_camera_id union select m_main_image_id from m_camera where m_camera_id = @m_camera_id);";
                        cmd.CommandText += "delete from m_camera_category where m_camera_id = @m_camera_id;";
                        cmd.CommandText += "delete from m_camera_user where m_camera_id = @m_camera_id;";
                        cmd.CommandText += "delete from m_camera_group where m_camera_id = @m_camera_id;";
                        cmd.CommandText += "delete from m_preset_group_preset where m_camera_id = @m_camera_id;";
                        cmd.CommandText += "delete from m_preset where m_preset_id = @m_camera_id;";
                        cmd.CommandText += "delete from m_camera where m_camera_id = @m_camera_id;";
                        cmd.ExecuteNonQuery();
                        OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                    }
                    // Commit runs on every path that reaches here, including an edit that updated
                    // no row; the result code, not the commit, tells whether anything changed.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes every statement run in this call, so an add that fails after
                    // the insert leaves no camera row, although camera.id may already hold the
                    // discarded id.
                    tran.Rollback();
                    OutInt = DbOperationResult.DB_RESULT_ERROR;
                    CommonHelper.RecLog("CameraDal.EditCamera:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutInt;
        }

        /// <summary>
        /// プリセットボタンを変更する
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <param name="presetInput">プリセット値</param>
        /// <param name="presetNumberInput">プリセット番号</param>
        /// <param name="controlInput">操作種別</param>
        /// <param name="nameInput">プリセット名</param>
        /// <returns></returns>
        public static DbOperationResult EditPreset(ushort id, string presetInput, string presetNumberInput, string controlInput, string nameInput)
        {
            // Each preset column holds text of the form length*name followed by the preset value,
            // so the name Desk with value P1 is stored as 4*DeskP1. The length prefix lets a later
            // edit cut the name off exactly, even when the name itself contains * or digits.
            DbConnection conn;
            DbOperationResult OutInt = DbOperationResult.DB_RESULT_SUCCESS;
            try
            {
                string sql = null;
                // The column name is checked first, so a presetNumberInput that is not all digits
                // throws before anything is read or written.
                string presetColumn = PresetColumn(presetNumberInput);
                //ID値、データベースの更新
                string preset = presetInput == null ? "null" : presetInput;

                // "null" as text counts as no preset value and skips the content check. A value
                // that fails it is not written.
                if (controlInput == "EditPreset" && presetInput != "null" && !DatabaseControl.contentsCheck(preset))
                {
                    OutInt = DbOperationResult.DB_RESULT_INVALID_DATA;
                    return OutInt;
                }

                //Presetします
                nameInput = nameInput.Trim();
                // nameInput must not be null, since Trim is called on it. name is the trimmed name
                // with its length prefix: "  Desk " becomes 4*Desk, and an empty name gives 0*.
                string name = nameInput.Length.ToString() + "*" + nameInput;

                // m_preset_idを確認する
                if (!DatabaseControl.ExistRecord("m_preset", id))
                {
                   
                    //該レコードがない場合、プリセット欄にデータベースを新規
                    string presetName = "9*Preset" + string.Format("{0:D3}", Convert.ToInt32(presetNumberInput) + 1);

                    // With no m_preset row for the id, a new row is inserted holding only this
                    // column. A blank name falls back to Preset plus the number plus one, padded
                    // to three digits: number 0 gives 9*Preset001 and number 41 gives 9*Preset042,
                    // where 9 is the length of Preset001. A null presetInput is appended as the
                    // text null.
                    if (nameInput != null && nameInput.Length > 0)
                    {
                        presetName = name;
                    }
                 
                    sql = "insert into m_preset(m_preset_id," + presetColumn + ") ";
                    sql += "values('" + id.ToString() + "',";
                    sql += "'" + SqlText(presetName + preset) + "')";
                }
                else
                {
                     
                    // GetPreset returns an empty string when the column is NULL, empty, cleared by
                    // DeletePreset or unreadable, so all of these cases take the first-write path
                    // below.
                    string storedPreset = GetPreset(id, presetNumberInput);
                    //既存一覧の閾値の位置があった場合   &&  以前存在していた場合    &&    Presetだけな場合 (key:以前はないが、名前を先にして、変更することがありますので)
                    if (storedPreset == "" && controlInput != "EditPresetAndName")
                    {
                        // When the slot is empty, EditPreset writes the new name and value
                        // together, and EditPresetName writes the name alone with no value after
                        // it. Any other controlInput leaves sql null, so nothing is written.
                        if (controlInput == "EditPreset")
                        {
                            sql = "update m_preset set ";
                            sql += presetColumn + "='" + SqlText(name + preset) + "' ";
                            sql += "where m_preset_id='" + id.ToString() + "' ";
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                        else if (controlInput == "EditPresetName")
                        {
                            string  name2= nameInput.Length.ToString() + "*" + nameInput;
                            sql = "update m_preset set ";
                            sql += presetColumn + "='" + SqlText(name2) + "' ";
                            sql += "where m_preset_id='" + id.ToString() + "' ";
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                    }
                    else if (controlInput == "EditPresetAndName")
                    {
                        // 配置する単語を転換する
                        string newPreset = "";

                        // EditPresetAndName rewrites the whole slot whether or not it held
                        // anything: the given or default name, followed by presetInput unless that
                        // is null or empty.
                        string presetName = "9*Preset" + string.Format("{0:D3}", Convert.ToInt32(presetNumberInput) + 1);

                        if (nameInput != null && nameInput.Length > 0)
                        {
                            presetName = name;
                        }

                        newPreset = presetName + presetInput;

                        if (string.IsNullOrEmpty(presetInput))
                        {
                            newPreset = presetName;
                        }

                        sql = "update m_preset set ";
                        sql += presetColumn + "='" + SqlText(newPreset) + "' ";
                        sql += "where m_preset_id='" + id.ToString() + "' ";
                        OutInt = DbOperationResult.DB_RESULT_ERROR;
                    }                    
                    else
                    {
                        //既存一覧の閾値の位置があった場合   &&  以前存在していた場合
                        int nameLengthOld = int.Parse(storedPreset.Split("*".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0]);

                        // For a filled slot, the stored name length is the number before the first
                        // *, and the name part is cut off by that length plus its digit count plus
                        // the *. For 4*DeskP1 the length is 4, nameSplitIndex is 2, the kept
                        // prefix is the first 6 characters 4*Desk, and preOld is P1. A stored
                        // value without a numeric prefix throws FormatException, and nothing is
                        // written.
                        int nameSplitIndex = nameLengthOld.ToString().Length + 1;

                        string preOld = storedPreset.Substring(nameLengthOld + nameSplitIndex);

                        string newPreset = "";

                        if (controlInput == "EditPreset")
                        {
                            // EditPreset keeps the stored name and replaces only the value;
                            // EditPresetName keeps preOld and replaces only the name.
                            newPreset = storedPreset.Substring(0, nameLengthOld + nameSplitIndex) + presetInput;

                            sql = "update m_preset set ";
                            sql += presetColumn + "='" + SqlText(newPreset) + "' ";
                            sql += "where m_preset_id='" + id.ToString() + "' ";
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                        else if (controlInput == "EditPresetName")
                        {
                            newPreset = nameInput.Length.ToString() + "*" + nameInput + preOld;

                            sql = "update m_preset set ";
                            sql += presetColumn + "='" + SqlText(newPreset) + "' ";
                            sql += "where m_preset_id='" + id.ToString() + "' ";
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                    }
                }

                // Each branch above sets a provisional error result, but the row count here
                // decides the outcome: any changed row gives DB_RESULT_SUCCESS and none gives
                // DB_RESULT_ERROR.
                if (sql != null)
                {
                    // The connection is opened only now, after the existence check and the
                    // GetPreset read have finished.
                    conn = DatabaseControl.GetInterance().getConnDB();
                    if (DatabaseControl.GetInterance().runSqlNonQuery(conn, sql) != 0)
                    {
                        OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                    }
                    else
                    {
                        OutInt = DbOperationResult.DB_RESULT_ERROR;
                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                CommonHelper.RecLog("CameraDal.EditPreset:" + ex.Message, ELogLevel.ERROR);
                CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
            }

            return OutInt;
        }

        /// <summary>
        /// Reads one preset column for a camera given as strings and returns the raw stored text,
        /// length prefix included, together with a status. The text is empty when there is no
        /// connection, no row or a NULL value. An index that is not all digits, or a column that
        /// does not exist, gives DB_RESULT_ERROR with empty text.
        /// </summary>
        public static Tuple<string, DbOperationResult> GetPresetList(string id, string index)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            string presetList = string.Empty;
            DbOperationResult status = DbOperationResult.DB_RESULT_SUCCESS;

            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = "select " + PresetColumn(index) + " from m_preset";
                    sql += " where m_preset_id='" + SqlText(id) + "' ";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);

                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            presetList = dr["preset_" + index].ToString();
                        }
                        dr.Close();
                    }

                    status = DbOperationResult.DB_RESULT_SUCCESS;
                }
                catch (Exception ex)
                {
                    status = DbOperationResult.DB_RESULT_ERROR;
                    CommonHelper.RecLog("CameraDal.GetPresetList:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }

            return new Tuple<string, DbOperationResult>(presetList, status);
        }

        /// <summary>
        /// プリセットを取得する
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <param name="num">プリセット番号</param>
        /// <returns></returns>
        public static string GetPreset(int id, string num)
        {
            // Returns the raw stored text of one preset slot, such as 4*DeskP1. It returns an
            // empty string for no connection, no m_preset row, a NULL or empty column, or an
            // error, which is only logged. EditPreset relies on this empty string to recognise an
            // unused slot.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            string preset = "";
            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = "select " + PresetColumn(num) + " from m_preset";
                    sql += " where m_preset_id='" + id.ToString() + "' ";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            preset = dr["preset_" + num].ToString();
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPreset:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return preset;
        }

        /// <summary>
        /// RPカメラ情報を取得する
        /// </summary>
        /// <returns>IP、HTTPポート番号、受信ポート番号</returns>
        public static string[] GetRpCamera()
        {
            // Reads only the first row of m_rp_camera and returns its address, HTTP port and
            // receive port as strings, in that order. Each stays empty when the table has no row,
            // the connection is missing or the read fails.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            string[] rpCamera = { "", "", "" };
            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = "select * from m_rp_camera";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            rpCamera[0] = dr["camera_ip"].ToString();
                            rpCamera[1] = dr["http_port_no"].ToString();
                            rpCamera[2] = dr["rcv_port_no"].ToString();
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPreset:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return rpCamera;
        }

        /// <summary>
        /// RPカメラ情報を変更する
        /// </summary>
        /// <param name="ip">IPアドレス</param>
        /// <param name="httpNo">HTTPポート番号</param>
        /// <param name="rcvNo">受信ポート番号</param>
        public static void updateRpCamera(string ip, int httpNo, int rcvNo)
        {
            // Writes the three values to the m_rp_camera row whose camera_id is 1; other rows are
            // untouched and a missing row is not created. The statement goes through runSql, and
            // nothing reports whether a row changed.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = "update m_rp_camera  set ";
                    sql += "camera_ip ='" + SqlText(ip);
                    sql += "', http_port_no =" + httpNo.ToString();
                    sql += ", rcv_port_no =" + rcvNo.ToString();
                    sql += " where camera_id = 1";
                    
                    DatabaseControl.GetInterance().runSql(conn, sql);
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPreset:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// カメラIDと番号でプリセットを取得する
        /// </summary>
        /// <param name="cameraId">カメラID</param>
        /// <param name="num">プリセット番号</param>
        /// <returns></returns>
        public static string GetPresetByCameraIdAndNum(int cameraId, string num)
        {
            // Reads the same slot as GetPreset, but compares m_preset_id with the camera id as a
            // bare number instead of a quoted string. The result is empty on any failure or
            // missing data.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            string preset = "";
            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = string.Format("select {0} from m_preset where m_preset_id = {1}", PresetColumn(num), cameraId);

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            preset = dr["preset_" + num].ToString();
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPresetByCameraIdAndNum:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return preset;
        }

        /// <summary>
        /// プリセット一覧を取得
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <returns>プリセットの表示状態が入った配列</returns>
        public static ArrayList GetPresetMap(int id)
        {
            // Finds the m_preset row through the camera's m_preset_id link rather than by the
            // camera id. It reports slots preset_0 to preset_99 as 1 when filled and 0 when empty
            // or NULL, giving 100 entries in slot order. No matching camera or preset row gives an
            // empty list.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList outInfo = new ArrayList();

            if (conn != null)
            {
                try
                {
                    String sql = null;
                    sql = "select * from m_preset left join m_camera on m_preset.m_preset_id=m_camera.m_preset_id";
                    sql += " where m_camera.m_camera_id='" + id.ToString() + "' ";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            // The table needs all columns from preset_0 to preset_99, since each
                            // is read by name on every call.
                            for (int i = 0; i < 100; i++)
                            {
                                if (!string.IsNullOrEmpty(dr["preset_" + i.ToString()].ToString()))
                                {
                                    outInfo.Add(1);
                                }
                                else
                                {
                                    outInfo.Add(0);
                                }
                            }
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPresetMap:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return outInfo;
        }

        /// <summary>
        /// プリセットインデックス一覧を取得
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <returns>プリセットのインデックスが入った配列</returns>
        public static ArrayList GetPresetIndexMap(int id)
        {
            // Returns the comma list in preset_index_map as ints, so "3,0,1" gives [3, 0, 1]. No
            // row or a NULL column gives an empty list, and a malformed list throws inside
            // arrStr2Array before anything is added, so it is logged and the list stays empty.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            ArrayList outInfo = new ArrayList();

            if (conn != null)
            {
                try
                {
                    String sql = null;
                    sql = "select * from m_preset";
                    sql += " where m_preset_id='" + id.ToString() + "' ";

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read() && !Equals(dr["preset_index_map"], DBNull.Value))
                        {
                            int[] values = arrStr2Array((string)dr["preset_index_map"]);
                            for (int i = 0; i < values.Length; i++)
                            {
                                outInfo.Add(values[i]);
                            }
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetPresetIndexMap:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return outInfo;
        }

        /// <summary>
        /// プリセットインデックス一覧を変更する
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <param name="indexMap">プリセットインデックス一覧</param>
        /// <returns></returns>
        public static DbOperationResult EditPresetIndexMap(int id, ArrayList indexMap)
        {
            DbOperationResult OutInt = DbOperationResult.DB_RESULT_SUCCESS;
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            string sql = null;
            if (conn != null)
            {
                try
                {
                    // The entries are joined with commas through their ToString, so [3, 0, 1]
                    // becomes "3,0,1", the form GetPresetIndexMap reads back. Success is reported
                    // whenever the statement runs, even if no m_preset row has the id.
                    string ind = string.Join(",", indexMap.ToArray());

                    sql = "update m_preset set ";
                    sql += "preset_index_map='" + SqlText(ind) + "' ";
                    sql += "where m_preset_id=" + id.ToString();

                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sql);
                    OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                }
                catch (Exception ex)
                {
                    OutInt = DbOperationResult.DB_RESULT_ERROR;
                    CommonHelper.RecLog("CameraDal.EditPresetIndexMap:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.DEBUG);
                }
                finally
                {
                    conn.Close();
                }
            }
            else
            {
                OutInt = DbOperationResult.DB_RESULT_ERROR_CONNECT;
            }
            return OutInt;
        }

        /// <summary>
        /// プリセットを削除する
        /// </summary>
        /// <param name="id">カメラID</param>
        /// <param name="num">プリセット番号</param>
        /// <returns></returns>
        public static DbOperationResult DeletePreset(ushort id, ushort num)
        {
            // Clears a slot to an empty string rather than NULL, which GetPreset, GetPresetMap and
            // EditPreset all treat the same way. num is a ushort, so it can only be digits, and
            // the column name is built directly without PresetColumn. An id with no row gives
            // DB_RESULT_ERROR.
            DbOperationResult OutInt = DbOperationResult.DB_RESULT_SUCCESS;
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    String sql = null;
                    sql = "update m_preset set preset_" + num.ToString() + " = ''";
                    sql += " where m_preset_id='" + id.ToString() + "' ";

                    if (sql != null)
                    {
                        if (DatabaseControl.GetInterance().runSqlNonQuery(conn, sql) != 0)
                        {
                            OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                        }
                        else
                        {
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.DeletePreset:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutInt;
        }

        /// <summary>
        /// サムネイルイメージIDを取得
        /// </summary>
        /// <param name="cameraId">カメラID</param>
        public static Tuple<string, string> GetDeviceThumbnailImageId(int cameraId)
        {
            // Returns the m_thumbnail ids of the camera's thumbnail and main image as strings, in
            // that order. Each is empty when it is NULL, when the camera has no row or when the
            // read fails.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            string thumbnailImageId = string.Empty;
            string mainImageId = string.Empty;

            if (conn != null)
            {
                try
                {
                    String sql = null;

                    sql = "select m_thumbnail_id,m_main_image_id from m_camera";
                    sql += " where m_camera_id=" + cameraId.ToString();

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);

                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            thumbnailImageId = dr["m_thumbnail_id"].ToString();
                            mainImageId = dr["m_main_image_id"].ToString();
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetDeviceThumbnailImageId:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }

            return new Tuple<string, string>(thumbnailImageId, mainImageId);
        }

        /// <summary>
        /// カメラズーム速度切替記録状態を取得
        /// </summary>
        /// <param name="cameraId">カメラID</param>
        public static int GetCameraZoomSpeedState(int cameraId)
        {
            // Returns the stored zoom_speed_state as an int, or 0 when there is no connection, no
            // row or the read fails, so a stored 0 cannot be told apart from a missing camera.
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            int state = 0;
            if (conn != null)
            {
                try
                {
                    String sql = null;
                    sql = "select zoom_speed_state from m_camera";
                    sql += " where m_camera_id=" + cameraId.ToString();

                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, sql);
                    if (dr != null)
                    {
                        if (dr.Read())
                        {
                            state = Convert.ToInt32(dr["zoom_speed_state"]);
                        }
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.GetCameraZoomSpeedState:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return state;
        }

        /// <summary>
        /// カメラズーム速度切替記録状態を変更する
        /// </summary>
        /// <param name="cameraId">カメラID</param>
        /// <param name="state">状態</param>
        public static DbOperationResult SetCameraZoomSpeedState(int cameraId, bool state)
        {
            // Stores true as 1 and false as 0, the values GetCameraZoomSpeedState returns. A
            // camera id with no row gives DB_RESULT_ERROR.
            DbOperationResult OutInt = DbOperationResult.DB_RESULT_SUCCESS;
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    String sql = null;
                    sql = "update m_camera set zoom_speed_state = " + Convert.ToInt32(state).ToString();
                    sql += " where m_camera_id='" + cameraId.ToString() + "' ";

                    if (sql != null)
                    {
                        if (DatabaseControl.GetInterance().runSqlNonQuery(conn, sql) != 0)
                        {
                            OutInt = DbOperationResult.DB_RESULT_SUCCESS;
                        }
                        else
                        {
                            OutInt = DbOperationResult.DB_RESULT_ERROR;
                        }
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("CameraDal.SetCameraZoomSpeedState:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return OutInt;
        }

        /// <summary>
        /// Re-encrypts the login and password of every camera with AESEncryption.AesKey in one
        /// transaction. Whatever text is stored gets encrypted, so this must run only over plain
        /// values: a second run would encrypt the encrypted text again, and GetCameraSetting
        /// decrypts only once. Returns false when a read or write throws and true otherwise,
        /// including when no connection is available.
        /// </summary>
        public static bool UpdataCameraDate()
        {
            ArrayList cameras = new ArrayList();
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();

            if (conn != null)
            {
                try
                {
                    // All rows are collected and the reader is closed before any update runs, so
                    // no update runs while the reader is still open on the same table.
                    DbDataReader dr = DatabaseControl.GetInterance().runSql(conn, "select m_camera_id, login, password from m_camera order by m_camera_id");

                    while (dr.Read())
                    {
                        MCamera camera = new MCamera();
                        camera.id = Convert.ToInt32(dr["m_camera_id"]);
                        camera.login = dr["login"].ToString();
                        camera.password = dr["password"].ToString();
                        cameras.Add(camera);
                    }
                    dr.Close();

                    using (var cmd = (System.Data.SQLite.SQLiteCommand)conn.CreateCommand())
                    {
                        //SQL文を指定する
                        cmd.CommandText = "update m_camera set login = @login , password = @password  where m_camera_id= @m_camera_id";
                        //トランザクションの作成
                        System.Data.Common.DbTransaction myTransaction = conn.BeginTransaction();

                        foreach (MCamera camera in cameras)
                        {
                            // Parameters are cleared and bound again for each camera, so each
                            // execution carries only that camera's values.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@login", AESEncryption.AESEncrypt(camera.login, AESEncryption.AesKey));
                            cmd.Parameters.AddWithValue("@password", AESEncryption.AESEncrypt(camera.password, AESEncryption.AesKey));
                            cmd.Parameters.AddWithValue("@m_camera_id", camera.id);
                            cmd.ExecuteNonQuery();
                        }

                        //コミット
                        myTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.UpdataCameraDate:" + ex.Message, ELogLevel.ERROR);

                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }

            return true;
        }
    }
}

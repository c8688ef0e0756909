/*
 * Reads and sets the encryption flag stored in the m_version row with id 1, each call getting its
 * own connection from DatabaseControl and closing it in a finally block. GetDBVersionEncryption
 * returns the flag, or -1 when it cannot be read, and SetDBVersionEncryption marks it as encrypted
 * and returns nothing, so its failures show only in the log.
 */
using System;
using System.Data.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Enum;


namespace TrackingControl.Database.Dal.Common
{
    public class VersionDal
    {
        #region データベース操作

        /// <summary>
        /// DBバージョンの暗号化ステータスを取得
        /// </summary>
        /// <returns>0：暗号化なし 1：暗号化あり</returns>
        public static int GetDBVersionEncryption()
        {
            // -1 stays when there is no connection, no row with id 1, or an error.
            int encryption = -1;
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    string sqlCmd = "select encryption from m_version where id = '1'";
                    DbDataReader reader = DatabaseControl.GetInterance().runSql(conn, sqlCmd);
                    // If several rows matched, the value from the last row read would be returned.
                    while (reader.Read())
                    {
                        encryption = Convert.ToInt32(reader["encryption"]);
                    }
                    reader.Close();
                }
                catch (Exception ex)
                {
                    encryption = -1;
                    CommonHelper.RecLog("DatabaseControl.GetDBVersionEncryption:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return encryption;
        }

        /// <summary>
        /// DBバージョンの暗号化ステータスを暗号化ありに設定
        /// </summary>
        public static void SetDBVersionEncryption()
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            if (conn != null)
            {
                try
                {
                    string sqlCmd = "update m_version  set ";
                    // The flag is written as the quoted text '1', and the row is matched by the
                    // quoted id '1'.
                    sqlCmd += "encryption  = '" + 1.ToString();
                    sqlCmd += "' where id = '1'";
                    DatabaseControl.GetInterance().runSqlNonQuery(conn, sqlCmd);

                }
                catch (Exception ex)
                {
                    CommonHelper.RecLog("DatabaseControl.SetDBVersionEncryption:" + ex.Message, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion
    }

}

/*
 * Reads one stored thumbnail from the SQLite m_thumbnail table by id, through a connection from
 * DatabaseControl that it closes itself in a finally block. A missing connection, a missing row or
 * any exception all give null. Exceptions are logged together with their stack trace.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Projector;
using TrackingControl.Common.Model.Enum;

namespace TrackingControl.Database.Dal.Projector
{
    public class ProjectorDal
    {
        /// <summary>
        /// サムネイルイメージを取得
        /// </summary>
        /// <param name="id">m_thumbnail_id (m_camera.m_thumbnail_id / m_main_image_id)</param>
        /// <returns>null when there is no connection, no row or an error</returns>
        public static MThumnailImage GetThumbnailImage(int id)
        {
            DbConnection conn = DatabaseControl.GetInterance().getConnDB();
            MThumnailImage thumbnailImage = null;
            if (conn != null)
            {
                try
                {
                    using (SQLiteCommand cmd = (SQLiteCommand)conn.CreateCommand())
                    {
                        // Parameterized query. Only the thumnail column is read, so the returned
                        // object keeps id 0 from the default constructor.
                        cmd.CommandText = "select thumnail from m_thumbnail where m_thumbnail_id = @id";
                        cmd.Parameters.AddWithValue("@id", id);
                        DbDataReader reader = cmd.ExecuteReader();
                        // At most one row is used; any further matches are ignored.
                        if (reader.Read())
                        {
                            thumbnailImage = new MThumnailImage();
                            thumbnailImage.thumnail = reader["thumnail"].ToString();
                        }
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Discards an object already built if a later step, such as reader.Close,
                    // failed.
                    thumbnailImage = null;
                    CommonHelper.RecLog("ProjectorDal.GetThumbnailImage:" + ex.Message, ELogLevel.ERROR);
                    CommonHelper.RecLog(ex.StackTrace, ELogLevel.ERROR);
                }
                finally
                {
                    conn.Close();
                }
            }
            return thumbnailImage;
        }
    }
}

/*
 * Pairs a face-recognition id with a target name and face contents, read from a database row or
 * given directly. From a row, a DBNull id throws InvalidCastException, and the text columns turn
 * DBNull into empty strings.
 */
using System;
using System.Data.Common;

namespace TrackingControl.Common.Model.Camera
{
    public class MFaceRecognition
    {
        public int id;
        public string target_name;
        public string face_contents;

        public MFaceRecognition(DbDataReader dataReader)
        {
            id = Convert.ToInt32(dataReader["m_face_recognition_id"]);
            target_name = dataReader["target_name"].ToString();
            face_contents = dataReader["face_contents"].ToString();
        }
        public MFaceRecognition(int id, string target_name, string face_contents)
        {
            this.id = id;
            this.target_name = target_name;
            this.face_contents = face_contents;
        }
    }
}

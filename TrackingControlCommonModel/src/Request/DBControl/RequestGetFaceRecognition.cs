/*
 * Paged face recognition query for command "GetFaceRecognition" that carries page, query and
 * data_num.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     顔認識取得要求用クラスです。
    /// </summary>
    public class RequestGetFaceRecognition : CommandBase
    {
        public ushort page;
        public string query;
        public ushort data_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetFaceRecognition()
        {
            type = "request";
            command = "GetFaceRecognition";
            // page and data_num default to ushort.MaxValue (65535), and query starts null.
            page = ushort.MaxValue;
            query = null;
            data_num = ushort.MaxValue;
        }
    }
}

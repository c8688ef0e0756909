/*
 * Paged camera query for command "GetCamera" that carries page, query and data_num plus the
 * strings commandFlg, path and myPicture.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラ取得要求用クラスです。
    /// </summary>
    public class RequestGetCamera : CommandBase
    {
        public ushort page;
        public string query;
        public ushort data_num;
        public string commandFlg;
        public string path;
        public string myPicture;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetCamera()
        {
            type    = "request";
            command = "GetCamera";
            // page and data_num default to ushort.MaxValue (65535), and query defaults to null.
            page    = ushort.MaxValue;
            query   = null;
            data_num = ushort.MaxValue;
            // The last three strings start empty rather than null.
            commandFlg = "";
            path = "";
            myPicture = "";
        }
    }
}

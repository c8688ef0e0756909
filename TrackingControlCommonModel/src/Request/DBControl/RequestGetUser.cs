/*
 * Paged user query for command "GetUser" that uses page, query and data_num.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ユーザー取得要求用クラスです。
    /// </summary>
    public class RequestGetUser : CommandBase
    {
        public ushort page;
        public string query;
        public ushort data_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetUser()
        {
            type = "request";
            command = "GetUser";
            // page and data_num default to ushort.MaxValue (65535), and query defaults to null.
            page = ushort.MaxValue;
            query = null;
            data_num = ushort.MaxValue;
        }
    }
}

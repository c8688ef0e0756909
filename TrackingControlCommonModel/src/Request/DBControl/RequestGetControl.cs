/*
 * Paged control query for command "GetControl" that uses page, query and data_num.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     コントロール取得要求用クラスです。
    /// </summary>
    public class RequestGetControl : CommandBase
    {
        public ushort page;
        public string query;
        public ushort data_num;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetControl()
        {
            type    = "request";
            command = "GetControl";
            // Both ushort fields default to ushort.MaxValue (65535) and query to null until the
            // caller sets them.
            page    = ushort.MaxValue;
            query   = null;
            data_num = ushort.MaxValue;
        }
    }
}

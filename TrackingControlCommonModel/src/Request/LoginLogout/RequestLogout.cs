/*
 * Logout request for command "Logout" that names the login to end.
 */
namespace TrackingControl.Common.Model.Request.LoginLogout
{
    /// <summary>
    ///     ログアウト要求用クラスです。
    /// </summary>
    public class RequestLogout : CommandBase
    {
        public string login;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestLogout()
        {
            type    = "request";
            command = "Logout";

            // login starts null until a caller assigns it.
            login = null;
        }
    }
}

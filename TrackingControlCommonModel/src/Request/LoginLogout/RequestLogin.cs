/*
 * Login request for command "Login" that carries a login name, a password and a softwareType
 * string.
 */
namespace TrackingControl.Common.Model.Request.LoginLogout
{
    /// <summary>
    ///     ログイン要求用クラスです。
    /// </summary>
    public class RequestLogin : CommandBase
    {
        public string login;
        public string password;
        public string softwareType;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestLogin()
        {
            type    = "request";
            command = "Login";

            // All three fields start null until the caller supplies the credentials and the
            // software type.
            login        = null;
            password     = null;
            softwareType = null;
        }
    }
}

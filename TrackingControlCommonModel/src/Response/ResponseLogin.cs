/*
 * Login response for "Login" that holds the MUser alongside ack or nack; a parameterless form
 * gives a refusal.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ログイン結果応答用クラスです。
    /// </summary>
    public class ResponseLogin : ResponseCommand
    {
        public MUser user;

        /// <summary>
        /// The parameterless form sets value to "nack" and user to null.
        /// </summary>
        public ResponseLogin()
        {
            command = "Login";
            value = "nack";
            user = null;
        }

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="user">ユーザーデータ。</param>
        public ResponseLogin(bool val, MUser user)
        {
            command = "Login";
            value    = val ? "ack" : "nack" ;
            // this.user is needed because the parameter shares the field's name.
            this.user = user;
        }
    }
}

/*
 * Response for "GetUserProfile" that carries the profile as one string with ack or nack.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ユーザプロファイル取得応答用クラスです。
    /// </summary>
    public class ResponseGetUserProfile : ResponseCommand
    {
        public string user_profile;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">正常制御：true 異常制御：false</param>
        /// <param name="userProfile">ユーザプロファイルデータ。</param>
        public ResponseGetUserProfile(bool val, string userProfile)
        {
            command   = "GetUserProfile";
            value     = val ? "ack" : "nack";
            // userProfile is stored as passed, independent of val.
            user_profile = userProfile;
        }
    }
}

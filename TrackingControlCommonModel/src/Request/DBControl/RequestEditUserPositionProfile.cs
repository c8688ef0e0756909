/*
 * Request for command "EditUserPositionProfile" that pairs a ushort id with a user_profile string.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ユーザプロファイル編集要求用クラスです。
    /// </summary>
    public class RequestEditUserPositionProfile : CommandBase
    {
        public ushort id;
        public string user_profile;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditUserPositionProfile()
        {
            type    = "request";
            command = "EditUserPositionProfile";

            // id defaults to ushort.MaxValue (65535) and user_profile to null.
            id = ushort.MaxValue;
            user_profile = null;
        }
    }
}

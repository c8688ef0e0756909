/*
 * Request for command "GetUserProfile" that names the profile by a ushort id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ユーザプロファイル取得要求用クラスです。
    /// </summary>
    public class RequestGetUserProfile : CommandBase
    {
        public ushort id;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetUserProfile()
        {
            type    = "request";
            command = "GetUserProfile";

            // id defaults to ushort.MaxValue (65535) until assigned.
            id = ushort.MaxValue;
        }
    }
}

/*
 * Request for command "GetAdministratorUserCount" with no fields of its own, only the type and
 * command set in its constructor.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     GetAdministratorUserCount要求用クラスです。
    /// </summary>
    public class RequestGetAdministratorUserCount : CommandBase
    {
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetAdministratorUserCount()
        {
            type = "request";
            command = "GetAdministratorUserCount";
        }
    }
}

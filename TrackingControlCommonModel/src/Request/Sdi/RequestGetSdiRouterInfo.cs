/*
 * Request for command "GetSdiRouterInfo" with no payload beyond type and command.
 */
namespace TrackingControl.Common.Model.Request.Sdi
{
    /// <summary>
    ///     シリアル分配器入出力CH情報取得要求用クラスです。
    /// </summary>
    public class RequestGetSdiRouterInfo : CommandBase
	{
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetSdiRouterInfo()
		{
			type = "request";
			command = "GetSdiRouterInfo";
		}
	}
}

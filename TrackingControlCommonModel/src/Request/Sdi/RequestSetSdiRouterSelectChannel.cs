/*
 * Request for command "SetSdiRouterSelectChannel" that names the channel by a ushort id.
 */
namespace TrackingControl.Common.Model.Request.Sdi
{
    /// <summary>
    ///     シリアル分配器CH選択要求用クラスです。
    /// </summary>
    public class	RequestSetSdiRouterSelectChannel : CommandBase
	{
        public ushort id;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetSdiRouterSelectChannel()
		{
			type	= "request";
			command = "SetSdiRouterSelectChannel";
            // id defaults to 0 until assigned.
            id = 0;
		}
	}
}

/*
 * Request for command "GetGroupPreset" that names one group by a ushort group_id.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     GetGroupPreset要求用クラスです。
    /// </summary>
    public class RequestGetGroupPreset : CommandBase
    {
        public ushort group_id;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetGroupPreset()
        {
            type = "request";
            command = "GetGroupPreset";
            // group_id defaults to ushort.MaxValue (65535) until assigned.
            group_id = ushort.MaxValue;
        }
    }
}

/*
 * Request for command "GetStreamParamDate" that targets one camera, given by cameraID.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ストリームパラメータ変更時間要求用クラスです。
    /// </summary>
    public class RequestGetStreamParamDate : CommandBase
    {
        public ushort cameraID ;
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetStreamParamDate()
        {
            type        = "request";
            command     = "GetStreamParamDate";
            // cameraID defaults to 0, not to ushort.MaxValue as most ushort ids in these requests
            // do.
            cameraID     = 0;
        }
    }
}

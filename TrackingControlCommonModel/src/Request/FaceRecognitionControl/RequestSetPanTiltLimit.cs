/*
 * Request for command "SetPanTiltLimit" that carries an id, a direction string and a ushort value.
 */
namespace TrackingControl.Common.Model.Request.FaceRecognitionControl
{
    /// <summary>
    ///     パンチルトリミット設定要求用クラスです。
    /// </summary>
    public class RequestSetPanTiltLimit : CommandBase
    {
        public ushort id;
        public string direction;
        public ushort value;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetPanTiltLimit()
        {
            type = "request";
            command = "SetPanTiltLimit";
            id = 0;
            direction = null;
            // value defaults to ushort.MaxValue (65535), id starts at 0 and direction starts at
            // null.
            value = ushort.MaxValue;
        }
    }
}

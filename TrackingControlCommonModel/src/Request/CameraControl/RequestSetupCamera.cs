namespace TrackingControl.Common.Model.Request.CameraControl
{
    /// <summary>
    ///     カメラ設定要求用クラスです。
    ///     The device is set up from its database row; method "remove" deletes it instead.
    /// </summary>
    public class RequestSetupCamera : CommandBase
    {
        public ushort id;
        public string method;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetupCamera()
        {
            type = "request";
            command = "SetupCamera";
            id = 0;
            method = null;
        }
    }
}

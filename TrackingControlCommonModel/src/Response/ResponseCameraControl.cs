namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ制御(電源以外)応答用クラスです。
    /// </summary>
    public class ResponseCameraControl : ResponseCommand
    {
        /// <summary>
        /// Detail text beside ack/nack; the command is fixed to "CameraControl" whatever control
        /// was requested.
        /// </summary>
        public string message;

        public ResponseCameraControl(bool val, string mesg)
        {
            command = "CameraControl";
            value = val ? "ack" : "nack" ;
            message = mesg;
        }

    }
}

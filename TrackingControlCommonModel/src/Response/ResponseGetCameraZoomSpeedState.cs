namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    /// GetCameraZoomSpeedState応答用クラスです。
    /// </summary>
    public class ResponseGetCameraZoomSpeedState : ResponseCommand
    {
        /// <summary>
        /// The state value is passed through unchanged; its meaning is defined by the caller.
        /// </summary>
        public int state;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="state">stateの値</param>
        public ResponseGetCameraZoomSpeedState(bool val, int state)
		{
			command = "GetCameraZoomSpeedState";
			value = val ? "ack" : "nack";
			this.state = state;
		}
    }
}

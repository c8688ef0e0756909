using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ電源制御(カメラＩＤ)応答用クラスです。
    /// </summary>
    public class ResponseGetCameraPowerByCameraId : ResponseCommand
    {
        /// <summary>
        /// Snake_case name is the wire key.
        /// </summary>
        public CameraPowerState[] power_states;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="powerStates"> カメラ電源状態の配列。 </param>
        public ResponseGetCameraPowerByCameraId(bool val, CameraPowerState[] powerStates)
        {
            // Type repeats the base constructor's "response".
            type  = "response";
            command = "GetCameraPowerByCameraId";
            this.value = val ? "ack" : "nack" ;
            power_states = powerStates;
        }

    }
}

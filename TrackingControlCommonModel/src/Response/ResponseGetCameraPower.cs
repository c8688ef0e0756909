using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     カメラ電源制御応答用クラスです。
    /// </summary>
    public class ResponseGetCameraPower : ResponseCommand
    {
        /// <summary>
        /// Field name stays snake_case because it is the serialized key clients read.
        /// </summary>
        public CameraPowerState[] power_states;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val"> チェック結果 </param>
        /// <param name="powerStates"> カメラ電源状態の配列。 </param>
        public ResponseGetCameraPower(bool val,CameraPowerState[] powerStates)
        {
            // Sets type again even though the base constructor already sets "response".
            type  = "response";
            command = "GetCameraPower";
            this.value = val ? "ack" : "nack" ;
            power_states = powerStates;
        }

    }
}

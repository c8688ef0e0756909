namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     ステップ機能制御応答用クラスです。
    /// </summary>
    public class ResponseGetStepOperation : ResponseCommand
    {
		/// <summary>
		/// Array of state values passed through without checks.
		/// </summary>
		public int[]state;
		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="state">stateの値</param>
        public ResponseGetStepOperation(bool val, int[] state)
		{
			command = "GetStepOperation";
			value = val ? "ack" : "nack";
			this.state = state;
		}
    }
}

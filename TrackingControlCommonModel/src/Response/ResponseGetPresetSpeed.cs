namespace TrackingControl.Common.Model.Response
{
	/// <summary>
	///     プリセット移動速度応答用クラスです。
	/// </summary>
	public class ResponseGetPresetSpeed : ResponseCommand
	{
		/// <summary>
		/// Speed is passed through as an int with no range check.
		/// </summary>
		public int presetSpeed;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="speed">プリセット移動速度</param>
		public ResponseGetPresetSpeed(bool val, int speed)
		{
			command = "GetPresetSpeed";
			value = val ? "ack" : "nack";
			presetSpeed  = speed;
		}
	}
}

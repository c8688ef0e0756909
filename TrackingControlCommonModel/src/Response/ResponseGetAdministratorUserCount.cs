namespace TrackingControl.Common.Model.Response
{
	/// <summary>
	///     GetAdministratorUserCount応答用クラスです。
	/// </summary>
	public class ResponseGetAdministratorUserCount : ResponseCommand
	{
        /// <summary>
        /// Count is sent even on nack, so clients should read value first.
        /// </summary>
        public int count;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val"> チェック結果 </param>
        public ResponseGetAdministratorUserCount(bool val, int count)
		{
			// Command name is fixed so the reply pairs with GetAdministratorUserCount requests.
			command = "GetAdministratorUserCount";
			value   = val ? "ack" : "nack" ;
            this.count = count;
        }
    }
}

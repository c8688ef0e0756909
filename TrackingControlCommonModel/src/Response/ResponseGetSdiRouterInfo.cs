using System;

namespace TrackingControl.Common.Model.Response
{
	/// <summary>
	///     GetSdiRouterInfo応答用クラスです。
	/// </summary>
	public class ResponseGetSdiRouterInfo : ResponseCommand
	{
        /// <summary>
        /// Item1 is the highest input channel number and Item2 the highest output channel number.
        /// </summary>
        public Tuple<int,int> SdiRouterInfo;
		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val"> チェック結果 </param>
		/// <param name="pInputChNoMax"> 入力CH番号の最大値 </param>
		/// <param name="pOutputChNoMax"> 出力CH番号の最大値 </param>
        public ResponseGetSdiRouterInfo(bool val, int pInputChNoMax, int pOutputChNoMax)
		{
			command = "GetSdiRouterInfo";
			value = val ? "ack" : "nack";
            // Order matters: input maximum first, then output maximum.
            SdiRouterInfo = new Tuple<int, int>(pInputChNoMax, pOutputChNoMax);
        }

    }
}

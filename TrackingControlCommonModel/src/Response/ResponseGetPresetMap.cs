using System.Collections;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetPresetMap応答用クラスです。
    /// </summary>
    public class ResponseGetPresetMap : ResponseCommand
    {
        /// <summary>
        /// Same shape as GetPresetIndexMap but answers GetPresetMap.
        /// </summary>
        public ArrayList presetStatusList;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="list">プリセット状態リスト</param>
        public ResponseGetPresetMap(bool val, ArrayList list)
		{
			command = "GetPresetMap";
			value = val ? "ack" : "nack";
			presetStatusList = list;
		}
    }
}

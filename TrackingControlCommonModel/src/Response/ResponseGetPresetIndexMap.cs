/*
 * Response for "GetPresetIndexMap" that returns preset states in an ArrayList with ack or nack.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetPresetIndexMap応答用クラスです。
    /// </summary>
    public class ResponseGetPresetIndexMap : ResponseCommand
    {
        public ArrayList presetStatusList;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="list">プリセット状態リスト</param>
        public ResponseGetPresetIndexMap(bool val, ArrayList list)
		{
			command = "GetPresetIndexMap";
			value = val ? "ack" : "nack";
			// The list reference is stored as passed, so a null list stays null.
			presetStatusList = list;
		}
    }
}

/*
 * Response for "GetPtzccActivationStatus" that holds an int state and a PluginLoader info
 * ArrayList.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     PluginLoader状態の取得/設定応答用クラスです。
    /// </summary>
    public class ResponseGetPtzccActivationStatus : ResponseCommand
    {
        public int state;
        /// <summary>
        /// The initializer's empty list is created before the constructor body runs; the body then
        /// replaces it with the argument, so passing null leaves the field null.
        /// </summary>
        public ArrayList plugin_infolist = new ArrayList();

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        /// <param name="val">結果</param>
        /// <param name="plugininfolist">PluginLoader情報リスト</param>
        public ResponseGetPtzccActivationStatus(bool val, ArrayList plugininfolist)
        {
            // The constructor does not set state, so it stays 0 until assigned.
            command = "GetPtzccActivationStatus";
            value = val ? "ack" : "nack";
            plugin_infolist = plugininfolist;
        }
    }
}

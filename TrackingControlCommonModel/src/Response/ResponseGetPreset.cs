/*
 * Response for command "GetPreset_" that returns the preset list as one string.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     プリセット取得応答用クラスです。
    /// </summary>
    public class ResponseGetPreset : ResponseCommand
    {
        public string presetList;

        public ResponseGetPreset(bool val, string list)
        {
            command = "GetPreset_";
            value   = val ? "ack" : "nack" ;
            // The string is stored as passed.
            presetList = list;
        }

    }
}

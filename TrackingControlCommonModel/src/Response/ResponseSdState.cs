/*
 * Response that holds an sdstate string with ack or nack; its command string is "GetPreset_".
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     SD状態取得応答用クラスです。
    /// </summary>
    public class ResponseSdState : ResponseCommand
    {
        public string sdstate;

        public ResponseSdState(bool val, string state)
        {
            command = "GetPreset_";
            value   = val ? "ack" : "nack" ;
            // state is stored as passed in sdstate.
            sdstate = state;
        }

    }
}

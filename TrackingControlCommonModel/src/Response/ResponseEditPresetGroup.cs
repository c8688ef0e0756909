/*
 * Response for a command named by the caller that carries ack or nack, a message and the resulting
 * PresetGroup.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     プリセットグループ編集応答用クラスです。
    /// </summary>
    public class ResponseEditPresetGroup : ResponseCommand
    {
        public string message;
        public TrackingControl.Common.Model.Camera.PresetGroup group;
        /// <summary>
        /// The parameterless ResponseCommand constructor runs first and sets type to "response";
        /// this body then replaces command and value.
        /// </summary>
        public ResponseEditPresetGroup (string cmd, bool val, string mesg, Model.Camera.PresetGroup outGroup)
        {
            command = cmd;
            value = val ? "ack" : "nack" ;
            message = mesg;
            group = outGroup;
        }
    }
}

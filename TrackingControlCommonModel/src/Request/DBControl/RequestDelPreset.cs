/*
 * Preset deletion request that carries a list of ids, a preset number and a camera type; its
 * command string is "Preset".
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プリセット削除要求用クラスです。
    /// </summary>
    public class RequestDelPreset : CommandBase
    {
        public ArrayList id;
        public ushort    num;
        public string    cameraType;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestDelPreset()
        {
            type       = "request";
            command    = "Preset";

            id = new ArrayList();
            // num defaults to ushort.MaxValue (65535) and cameraType to null until assigned.
            num = ushort.MaxValue;
            cameraType = null;
        }
    }
}

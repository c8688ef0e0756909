/*
 * Request for command "EditPreset" that carries a list of ids plus the strings preset, imageId,
 * name and control.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プリセット編集要求用クラスです。
    /// </summary>
    public class RequestEditPreset : CommandBase
    {
        public ArrayList id;
        public string preset;
        public string imageId;
        public string name;
        public string control;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditPreset()
        {
            type = "request";
            command = "EditPreset";

            // id starts as an empty ArrayList so entries can be added directly, while the four
            // strings start null.
            id = new ArrayList();
            preset = null;
            imageId = null;
            name = null;
            control = null;
        }
    }
}

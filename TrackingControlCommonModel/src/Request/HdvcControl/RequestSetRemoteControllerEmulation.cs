/*
 * Request for command "setremotecontrolleremulation" that pairs a mode string with the ids in an
 * ArrayList.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.HdvcControl
{
    /// <summary>
    /// リモコンエミュレート設定要求用クラスです。
    /// </summary>
    public class RequestSetRemoteControllerEmulation : CommandBase
    {
        public ArrayList id;
        public string mode;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RequestSetRemoteControllerEmulation()
        {
            type = "request";
            command = "setremotecontrolleremulation";

            id = new ArrayList();
            // id starts as an empty list and mode as an empty string rather than null.
            mode = string.Empty;
        }
    }
}

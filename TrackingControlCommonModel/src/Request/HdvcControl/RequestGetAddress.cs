/*
 * Request whose command is the lower-case "getaddress"; it holds the ids to look up in an
 * ArrayList.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.HdvcControl
{
    /// <summary>
    /// コントローラアドレス取得要求用クラスです。
    /// </summary>
    public class RequestGetAddress : CommandBase
    {
        public ArrayList id;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RequestGetAddress()
        {
            type = "request";
            command = "getaddress";

            // The list starts empty, so ids can be added directly.
            id = new ArrayList();
        }
    }
}

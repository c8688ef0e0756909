/*
 * Request that carries two ArrayLists, id and ip_address; its command string is "power".
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.HdvcControl
{
    /// <summary>
    ///     会議招集要求用クラスです。
    /// </summary>
    public class RequestSetInviteMember : CommandBase
    {
        public ArrayList id;
        public ArrayList ip_address;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestSetInviteMember()
        {
            type = "request";
            command = "power";
            // Both lists start empty, so a caller adds entries rather than assigning new lists.
            id = new ArrayList();
            ip_address = new ArrayList();
        }
    }
}

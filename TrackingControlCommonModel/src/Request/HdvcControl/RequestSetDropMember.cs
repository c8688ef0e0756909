using System.Collections;

namespace TrackingControl.Common.Model.Request.HdvcControl
{
    /// <summary>
    /// 会議脱退要求用クラスです。
    /// </summary>
    public class RequestSetDropMember : CommandBase
    {
        public ArrayList id;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RequestSetDropMember()
        {
            type = "request";
            command = "setdropmember";

            // Empty list by default; the members to drop are filled from the request.
            id = new ArrayList();
        }
    }
}

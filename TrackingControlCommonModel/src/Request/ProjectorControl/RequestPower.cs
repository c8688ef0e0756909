/*
 * Request for command "power" that pairs one ushort mode with the ids held in an ArrayList.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.ProjectorControl
{
    /// <summary>
    ///     プロジェクタの電源制御用クラスです。
    /// </summary>
    public class RequestPower : CommandBase
    {
        public ArrayList id;
        public ushort mode;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestPower()
        {
            type = "request";
            command = "power";
            id = new ArrayList();
            // id starts as an empty list and mode at ushort.MaxValue (65535).
            mode = ushort.MaxValue;
        }
    }
}

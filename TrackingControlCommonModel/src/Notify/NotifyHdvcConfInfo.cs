/*
 * Notification carrying the address states of a conference for one id. The two-argument
 * constructor chains to the parameterless one, which sets type and command first.
 */
using System;
using TrackingControl.Common.Model.Hdvc;

namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     会議情報通知用クラスです。
    /// </summary>
    public class NotifyHdvcConfInfo : CommandBase
    {
        public UInt16 id;
        public MAddressState[] address_state;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public NotifyHdvcConfInfo()
        {
            type = "notify";
            command = "HdvcConfInfo";
        }

        public NotifyHdvcConfInfo(UInt16 id, HdvcConfInfo info) : this()
        {
            this.id = id;
            // The array reference is shared with info, not copied.
            address_state = info.address_state;
        }
    }
}

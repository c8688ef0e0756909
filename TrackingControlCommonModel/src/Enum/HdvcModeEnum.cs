/*
 * Hdvc modes and controls: none is 0, then 1 to 10 in order.
 */
using System;

namespace TrackingControl.Common.Model.Enum
{
    public enum HdvcModeEnum
    {
        none = 0,
        pc,
        subcamera,
        maincamera,
        fullscreen,
        layout,
        volumeup,
        volumedown,
        zoomup,
        zoomdown,
        mute
    }
}

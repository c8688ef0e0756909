/*
 * Hdvc states from NonBusy (0) through Cutting (6), numbered in order.
 */
using System;

namespace TrackingControl.Common.Model.Enum
{
    public enum HdvcStateEnum
    {
        NonBusy = 0,
        Dialing,
        IncomingCall,
        DuringCall,
        ContentionSharingSent,
        ContentionSharingSent_H239,
        Cutting
    }
}

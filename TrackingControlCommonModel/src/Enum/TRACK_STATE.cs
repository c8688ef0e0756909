/*
 * Values 0 to 8 mix tracking states and device kinds, and TRACK_STATE_MAX is 9, one past HDVC.
 */
namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// State of cameras.
    /// </summary>
    public enum TRACK_STATE
    {
        TRACK_STATE_ALL = 0,
        TRACK_STATE_LOST,
        TRACK_STATE_TRACKING,
        TRACK_STATE_STOP,
        HEA_10,
        OTHER,
        CHECK,
        PROJECTOR,
        HDVC,
        TRACK_STATE_MAX
    }
}

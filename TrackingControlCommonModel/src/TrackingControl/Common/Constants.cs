/*
 * Two RecLog level numbers kept as ushort constants.
 */
namespace TrackingControl.Common
{
    /// <summary>
    /// RecLog levels.
    /// </summary>
    public static class Constants
    {
        public const ushort LOG_LEVEL_INFO = 3;
        public const ushort LOG_LEVEL_ERROR = 5;
    }
}

namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// RecLog levels (const, passed to RecLog without a cast).
    /// </summary>
    public static class ELogLevel
    {
        public const ushort DEBUG = 1;
        public const ushort ERROR = 5;
    }
}

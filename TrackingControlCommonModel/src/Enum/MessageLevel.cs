namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// RecLog levels (const, passed to RecLog without a cast).
    /// </summary>
    public static class MessageLevel
    {
        public const ushort Warn = 4;
        public const ushort Error = 5;
    }
}

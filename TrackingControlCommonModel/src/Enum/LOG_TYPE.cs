namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// RecLog levels (const, passed to RecLog without a cast); SEVERITY carries stack traces at
    /// Debug, as ELogLevel.DEBUG does.
    /// </summary>
    public static class LOG_TYPE
    {
        public const ushort SEVERITY = 1;
        public const ushort EXCEPTION = 5;
    }
}

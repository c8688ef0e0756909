namespace TrackingControl
{
    /// <summary>
    /// Log levels passed to CommonHelper.RecLog (1 debug, 2-3 info, 4 warn, 5 error, 6 fatal).
    /// </summary>
    public enum LogLevel
    {
        COMMUNICATION = 2,
        INFORMATION = 3,
        WARNING = 4,
        ERROR = 5
    }

    public enum Log
    {
        LEVEL_ERROR = 5
    }

    public static class TrackingOwner
    {
        public const ushort TrackingControl = 3;
    }

    public static class TrackingMessageLevel
    {
        public const ushort Error = 5;
    }
}

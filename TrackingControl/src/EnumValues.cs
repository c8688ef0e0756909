namespace TrackingControl
{
    /// <summary>
    /// Values shared by the device and service classes.
    /// </summary>
    public static class EnumValues
    {
        /// <summary>
        /// Log level (RecLog 1..6) of a message prefix.
        /// </summary>
        public enum MsgLogPrefix
        {
            Network = 5
        }

        public enum CameraType
        {
            ServoDirection = 1
        }

        /// <summary>
        /// Installation position as PTZCamera expects it: 1 desktop, -1 hanging.
        /// </summary>
        public enum CameraPosition
        {
            Desktop = 1,
            Hang = -1
        }

        /// <summary>
        /// Field offsets and widths in a camera reply such as "aPC80008000" or "gz555".
        /// </summary>
        public enum CameraResponseData
        {
            FuncCode = 2,
            Length = 1,
            PantiltCode = 4,
            PANTiltToFCode = 4,
            Pantilt = 2
        }
    }

    /// <summary>
    /// Return codes of the tracking library calls.
    /// </summary>
    public enum ERR_CODE
    {
        ERR_OK = 0,
        ERR_BUSY = -8,
        ERR_ERROR = -99
    }
}

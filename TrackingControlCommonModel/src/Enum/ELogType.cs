namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// RecLog levels, cast to ushort at the call.
    /// </summary>
    public enum ELogType : ushort
    {
        LOG_ERROR = 5
    }
}

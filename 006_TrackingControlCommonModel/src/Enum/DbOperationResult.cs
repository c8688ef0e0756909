namespace TrackingControl.Common.Model.Enum
{
    /// <summary>
    /// Explicit values, so the numbering is fixed even if members are reordered.
    /// </summary>
    public enum DbOperationResult
    {
        Success = 0,
        Falid = 1,
        NotExist = 2,
        CanNotConnectDb = 3,
        InvalidImage = 4,
        UnKnow = 5,
        ControlDuplicated = 6,
        UserDuplicated = 7,
        CategoryDuplicated = 8
    }
}

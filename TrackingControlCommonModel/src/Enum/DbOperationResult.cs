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
        CategoryDuplicated = 8,

        // Names used by the DAL classes. Every success name is 0, so a result can be compared
        // with any of them; the other names each have their own value.
        SUCCESS = 0,
        OK = 0,
        EXECUTE_SUCCESS = 0,
        DB_RESULT_SUCCESS = 0,
        dbOperationSussess = 0,
        Failed = 9,
        FAILED = 10,
        ERROR = 11,
        EXECUTE_ERROR = 12,
        DB_RESULT_ERROR = 13,
        DbError = 14,
        DATABASE_ERROR = 15,
        dbOperationErrorOper = 16,
        dbOperationErrorOperInvalid = 17,
        dbOperationErrorOther = 18,
        DB_RESULT_INVALID_DATA = 19,
        SIZE_OVER = 20,
        NOT_EXIST = 21,
        dbNoRecord = 22,
        CAMERA_CATEGORY_NOT_FIND = 23,
        PRIVILEGE_NOT_FIND = 24,
        ErrorNotSameId = 25,
        ALREADY_EXIST = 26,
        CROSS_ALREADY_EXIST = 27,
        CAMERA_CATEGORY_EXIST = 28,
        CAMERA_USER_EXIST = 29,
        ErrorSameRecordData = 30,
        TABLE_LOCKED = 31,
        DB_CONNECT_ERROR = 32,
        DB_RESULT_ERROR_CONNECT = 33,
        CONNECT_TO_DATABSE_ERROR = 34,
        dbOperationErrorConn = 35,
        ErrorAccessDb = 36
    }
}

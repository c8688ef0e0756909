/*
 * Message and category ids are kept in numeric blocks. WSK_ messages run from 0 to 13, DBC_MSG_
 * messages from 50 to 60, and category names from 100 to 108. The TRACKINGCONTROL_ aliases reuse
 * the category values, so a switch on this enum can't list an alias and its target as separate
 * cases.
 */
namespace TrackingControl.Common.Model.Enum
{
    public enum MSG_FOR_MULTI_LANGUAGE
    {
        //TRACK_CONTROL Library Information
        WSK_MSG_ACTIVATE_EXPIRED = 0,
        WSK_MSG_ACTIVATE_STOPED,
        WSK_MSG_ACTIVATE_INVALID,
        WSK_MSG_ACTIVATE_EXECUTED,
        WSK_MSG_MAXCAMERANUM,
        WSK_MSG_SAMECAMERAIP,
        WSK_MSG_INITIALIZED,
        WSK_MSG_OK,
        WSK_MSG_NOT_CONNECTED,
        WSK_MSG_NOT_POSSIBLE_CONNECT,
        WSK_MSG_NOT_CONTROL,
        WSK_MSG_INITIALIZING,
        WSK_MSG_DISCONNECTED,
        WSK_MSG_ERROR,
       

        //Database Control 
        DBC_MSG_OK = 50,
        DBC_MSG_CANNOT_CONNECT_DB,
        DBC_MSG_ADD_FAILED,
        DBC_MSG_EDIT_FAILED,
        DBC_MSG_DELETE_FAILED,
        DBC_MSG_UNKNOWN,
        DBC_MSG_CONTROL_DUPLICATED,
        DBC_MSG_USER_DUPLICATED,
        DBC_MSG_CATEGORY_DUPLICATED,
        DBC_MSG_NOT_EXIST,
        DBC_MSG_INVALID_IMAGE,
        /// <summary>
        /// DBC_CATEGORY_ALL through HDVC (100 to 108) follow TRACK_STATE's order (0 to 8), so for
        /// example CHECK is 106 here and 6 there.
        /// </summary>
        DBC_CATEGORY_ALL = 100,
        DBC_CATEGORY_LOST,
        DBC_CATEGORY_TRACKING,
        DBC_CATEGORY_STOP,
        HEA_10,
        OTHER,
        CHECK,
        PROJECTOR,
        HDVC,

        // Names used for the built-in camera categories (category id = value - 100).
        TRACKINGCONTROL_CAMERA_CATEGORY_ALL = DBC_CATEGORY_ALL,
        /// <summary>
        /// Each alias shares a value with a category name; MAIN and HEA_10 are both 104, and
        /// ToString on 104 may return either name.
        /// </summary>
        TRACKINGCONTROL_CAMERA_CATEGORY_MAIN = HEA_10,
        TRACKINGCONTROL_CAMERA_CATEGORY_SUB = OTHER,
        TRACKINGCONTROL_CAMERA_CATEGORY_MULTI_LAYOUT = CHECK,
        TRACKINGCONTROL_CAMERA_CATEGORY_USER = PROJECTOR,
        TRACKINGCONTROL_CAMERA_CATEGORY_COMPANY = HDVC

    }
}

/*
 * Maps each numeric status code that UltraLite reports to a named constant, so a raw int can be
 * cast to ULSQLCode and compared by name. Every member has an explicit value and no two members
 * share one, so declaration order has no effect and each code maps back to exactly one name. Zero
 * means no error and negative values are errors, while positive values such as 100 and 101 sit
 * outside that range. A code not in the list still casts without error, giving an unnamed value
 * whose ToString is just the number.
 */
namespace Sap.Data.UltraLite
{
    /// <summary>
    /// UltraLite returns SQL Anywhere error codes.
    /// Here is a list of the ones that you are likely to receive.
    /// </summary>
    public enum ULSQLCode
    {
        /// <summary>
        /// No error occured.
        /// </summary>
        SQLE_NOERROR = 0,
        /// <summary>
        /// The selected operation was unable to complete because either the page needed was not valid, 
        /// or the index contains invalid entries indicating inconsistency. 
        /// </summary>
        SQLE_CORRUPT_ULTRALITE_INDEX = -1185,
        /// <summary>
        /// The database is corrupt.
        /// </summary>
        SQLE_CORRUPT_ULTRALITE_DATABASE = -1186,
        /// <summary>
        /// A download failed because a row to be downloaded already exists and is already synchronized (that is, the download must be inserting a duplicate primary key). 
        /// This usually occurs because your application allows insertions into downloaded tables, which is not supported. 
        /// </summary>
        SQLE_DUPLICATE_ROW_FOUND_IN_DOWNLOAD = 145,
        /// <summary>
        /// The requested schema upgrade is not allowed.
        /// </summary>
        SQLE_SCHEMA_UPGRADE_NOT_ALLOWED = -953,
        /// <summary>
        /// The ultralite database file was not found when trying to open the file.
        /// </summary>
        SQLE_ULTRALITE_DATABASE_NOT_FOUND = -954,
        /// <summary>
        /// The database specified by the connection was created by a newer version and cannot be started.
        /// </summary>
        SQLE_UNABLE_TO_START_DATABASE_VER_NEWER = -934,
        /// <summary>
        /// The synchronization information is invalid.
        /// </summary>
        SQLE_SYNC_INFO_INVALID = -956,
        /// <summary>
        /// A communications error occurred between the device and the server.
        /// </summary>
        SQLE_MOBILINK_COMMUNICATIONS_ERROR = -1305,

        /// <summary>
        /// Sits out of numeric order, but because every member has an explicit value, where a
        /// member is placed never changes its code, so new codes can go anywhere as long as the
        /// value is unique.
        /// </summary>
        SQLE_LOAD_TABLE_DATA_FILE_ERROR = -1496,

        /// <summary>
        /// Positive, like the group near the end, so a check written as code &lt; 0 treats it as no
        /// error while a check written as code != SQLE_NOERROR does not; for example 100 passes the
        /// first test and fails the second.
        /// </summary>
        SQLE_NOTFOUND = 100,
        SQLE_START_STOP_DATABASE_DENIED = -75,
        /// <summary>
        /// One of several memory-related codes, alongside SQLE_NO_MEMORY at -86 and
        /// SQLE_MEMORY_ERROR at -309; a handler for running out of memory has to match each of
        /// them, since they are distinct values.
        /// </summary>
        SQLE_DYNAMIC_MEMORY_EXHAUSTED = -78,
        SQLE_UNABLE_TO_START_ENGINE = -80,
        /// <summary>
        /// Distinct from SQLE_UNABLE_TO_START_DATABASE_VER_NEWER at -934 and
        /// SQLE_UNABLE_TO_CONNECT_OR_START at -764, so testing only for -82 misses those cases.
        /// </summary>
        SQLE_UNABLE_TO_START_DATABASE = -82,
        /// <summary>
        /// Separate from SQLE_MOBILINK_COMMUNICATIONS_ERROR at -1305; the two are not
        /// interchangeable when matching network failures.
        /// </summary>
        SQLE_COMMUNICATIONS_ERROR = -85,
        SQLE_NO_MEMORY = -86,
        SQLE_DATABASE_NAME_REQUIRED = -87,
        SQLE_ARGUMENT_CANNOT_BE_NULL = -90,
        SQLE_INVALID_PARSE_PARAMETER = -95,
        SQLE_ENGINE_ALREADY_RUNNING = -96,
        SQLE_ENGINE_NOT_RUNNING = -100,
        SQLE_NOT_CONNECTED = -101,
        SQLE_TOO_MANY_CONNECTIONS = -102,
        SQLE_INVALID_LOGON = -103,
        SQLE_UNABLE_TO_CONNECT = -105,
        SQLE_CANNOT_OPEN_LOG = -106,
        SQLE_CONNECTION_NOT_FOUND = -108,
        SQLE_NAME_NOT_UNIQUE = -110,
        SQLE_INDEX_NAME_NOT_UNIQUE = -111,
        SQLE_EXISTING_PRIMARY_KEY = -112,
        SQLE_INVALID_FOREIGN_KEY_DEF = -113,
        SQLE_NO_PRIMARY_KEY = -118,
        SQLE_PERMISSION_DENIED = -121,
        SQLE_PRIMARY_KEY_TWICE = -126,
        SQLE_COLUMN_IN_INDEX = -127,
        SQLE_INVALID_STATEMENT = -130,
        SQLE_SYNTAX_ERROR = -131,
        SQLE_STATEMENT_ERROR = -132,
        SQLE_NOT_IMPLEMENTED = -134,
        SQLE_UNKNOWN_USERID = -140,
        SQLE_TABLE_NOT_FOUND = -141,
        SQLE_COLUMN_NOT_FOUND = -143,
        SQLE_COLUMN_AMBIGUOUS = -144,
        /// <summary>
        /// This -145 and SQLE_DUPLICATE_ROW_FOUND_IN_DOWNLOAD at 145 share a magnitude but not a
        /// sign, as do -100 and 100, -101 and 101, and several others; comparing absolute values
        /// would merge unrelated codes, so the sign must be kept.
        /// </summary>
        SQLE_FOREIGN_KEY_NAME_NOT_FOUND = -145,
        SQLE_UNKNOWN_FUNC = -148,
        SQLE_INVALID_GROUP_SELECT = -149,
        SQLE_AGGREGATES_NOT_ALLOWED = -150,
        SQLE_SUBQUERY_SELECT_LIST = -151,
        SQLE_INVALID_ORDER = -152,
        SQLE_INVALID_UNION = -153,
        SQLE_WRONG_PARAMETER_COUNT = -154,
        SQLE_VARIABLE_INVALID = -155,
        SQLE_EXPRESSION_ERROR = -156,
        SQLE_CONVERSION_ERROR = -157,
        SQLE_OVERFLOW_ERROR = -158,
        /// <summary>
        /// A separate value from SQLE_CONVERSION_ERROR at -157, so code that treats all conversion
        /// failures alike must test both.
        /// </summary>
        SQLE_CONVERSION_ERROR_LOAD_TABLE = -162,
        SQLE_NO_COLUMN_NAME = -163,
        SQLE_CURSOR_NOT_DECLARED = -170,
        SQLE_CURSOR_ALREADY_OPEN = -172,
        SQLE_CURSOR_NOT_OPEN = -180,
        SQLE_NO_INDICATOR = -181,
        SQLE_INDEX_NOT_FOUND = -183,
        SQLE_SUBQUERY_RESULT_NOT_UNIQUE = -186,
        SQLE_CURSOROP_NOT_ALLOWED = -187,
        SQLE_NON_UPDATEABLE_COLUMN = -190,
        SQLE_PRIMARY_KEY_NOT_UNIQUE = -193,
        SQLE_INVALID_FOREIGN_KEY = -194,
        SQLE_COLUMN_CANNOT_BE_NULL = -195,
        SQLE_INDEX_NOT_UNIQUE = -196,
        SQLE_NO_CURRENT_ROW = -197,
        SQLE_PRIMARY_KEY_VALUE_REF = -198,
        SQLE_ONLY_ONE_TABLE = -199,
        SQLE_INVALID_OPTION = -200,
        SQLE_INVALID_OPTION_SETTING = -201,
        SQLE_WRONG_NUM_OF_INSERT_COLS = -207,
        SQLE_ROW_UPDATED_SINCE_READ = -208,
        SQLE_LOCKED = -210,
        SQLE_TABLE_IN_USE = -214,
        SQLE_DBLIB_ENGINE_MISMATCH = -231,
        SQLE_IDENTIFIER_TOO_LONG = -250,
        SQLE_DUPLICATE_FOREIGN_KEY = -251,
        SQLE_PUBLICATION_NOT_FOUND = -280,
        SQLE_TABLE_HAS_PUBLICATIONS = -281,
        SQLE_DOUBLE_REQUEST = -298,
        SQLE_INTERRUPTED = -299,
        /// <summary>
        /// Matches only the exact value -300; the more specific negative codes in this list are
        /// separate values and never compare equal to it, so it cannot serve as a catch-all test.
        /// </summary>
        SQLE_ERROR = -300,
        SQLE_DATABASE_ERROR = -301,
        SQLE_DEVICE_ERROR = -305,
        SQLE_CONNECTION_TERMINATED = -308,
        SQLE_MEMORY_ERROR = -309,
        SQLE_CANNOT_ACCESS_FILE = -602,
        SQLE_DBSPACE_FULL = -604,
        SQLE_COULD_NOT_LOAD_LIBRARY = -620,
        SQLE_COULD_NOT_FIND_FUNCTION = -621,
        SQLE_DATATYPE_NOT_ALLOWED = -624,
        SQLE_DIV_ZERO_ERROR = -628,
        SQLE_STRING_RIGHT_TRUNCATION = -638,
        SQLE_INVALID_DESCRIPTOR_INDEX = -640,
        SQLE_ERROR_IN_ASSIGNMENT = -641,
        SQLE_INVALID_DESCRIPTOR_NAME = -642,
        SQLE_PAGE_SIZE_INVALID = -644,
        SQLE_DATABASE_NOT_CREATED = -645,
        SQLE_INVALID_INDEX_TYPE = -650,
        SQLE_DROP_DATABASE_FAILED = -651,
        SQLE_METHOD_CANNOT_BE_CALLED = -669,
        SQLE_AMBIGUOUS_INDEX_NAME = -678,
        SQLE_DUPLICATE_CURSOR_NAME = -683,
        SQLE_RESOURCE_GOVERNOR_EXCEEDED = -685,
        SQLE_BAD_PARAM_INDEX = -689,
        SQLE_INVALID_PARAMETER = -735,
        SQLE_DB_INIT_NOT_CALLED = -739,
        SQLE_NOT_SUPPORTED_IN_ULTRALITE = -749,
        SQLE_INVALID_SQL_IDENTIFIER = -760,
        SQLE_UNABLE_TO_CONNECT_OR_START = -764,
        SQLE_EVENT_NOT_FOUND = -771,
        SQLE_UPLOAD_FAILED_AT_SERVER = -794,
        SQLE_NO_MATCHING_SELECT_ITEM = -812,
        SQLE_NON_UPDATEABLE_CURSOR = -813,
        SQLE_FILE_IN_USE = -816,
        SQLE_TOO_MANY_TEMP_TABLES = -817,
        SQLE_TABLE_ALREADY_INCLUDED = -822,
        SQLE_ALIAS_NOT_UNIQUE = -830,
        SQLE_ALIAS_NOT_YET_DEFINED = -831,
        SQLE_DOWNLOAD_CONFLICT = -839,
        /// <summary>
        /// Encryption problems are spread over several values: -840 here, SQLE_DECRYPT_ERROR at
        /// -851, SQLE_ENCRYPT_ERROR at -895, SQLE_ENCRYPTION_INITIALIZATION_FAILED at -984 and
        /// SQLE_KEYLESS_ENCRYPTION at -1109.
        /// </summary>
        SQLE_BAD_ENCRYPTION_KEY = -840,
        SQLE_DECRYPT_ERROR = -851,
        SQLE_CURSOR_INVALID_STATE = -853,
        SQLE_SERVER_SYNCHRONIZATION_ERROR = -857,
        SQLE_MULTIPLE_AGGREGATE_COLUMNS = -861,
        SQLE_INVALID_DISTINCT_AGGREGATE = -863,
        SQLE_ENCRYPT_ERROR = -895,
        SQLE_ULTRALITE_OBJ_CLOSED = -908,
        SQLE_CONSTRAINT_NOT_FOUND = -929,
        SQLE_INVALID_CONSTRAINT_REF = -937,
        SQLE_SYNC_STATUS_UNKNOWN = -952,
        SQLE_CONNECTION_ALREADY_EXISTS = -955,
        SQLE_COMPRESSION_ERROR = -959,
        SQLE_DECOMPRESSION_ERROR = -960,
        SQLE_STRING_PARM_TOO_LONG = -973,
        SQLE_DEVICE_IO_FAILED = -974,
        SQLE_INCORRECT_VOLUME_ID = -975,
        SQLE_ENCRYPTION_INITIALIZATION_FAILED = -984,
        SQLE_CANNOT_REGISTER_LISTENER = -992,
        SQLE_UNRECOGNIZED_OPTION = -1002,
        /// <summary>
        /// File-level open failures come as -1004, -1005 and -1006 here, besides
        /// SQLE_ULTRALITE_DATABASE_NOT_FOUND at -954 and SQLE_CANNOT_ACCESS_FILE at -602.
        /// </summary>
        SQLE_FILE_NOT_DB = -1004,
        SQLE_FILE_WRONG_VERSION = -1005,
        SQLE_FILE_BAD_DB = -1006,
        SQLE_INVALID_OPTION_VALUE = -1053,
        SQLE_FEATURE_NOT_ENABLED = -1092,
        SQLE_COLUMN_NOT_STREAMABLE = -1100,
        SQLE_COLUMN_NOT_INDEXED = -1101,
        SQLE_DOWNLOAD_RESTART_FAILED = -1102,
        SQLE_PARTIAL_DOWNLOAD_NOT_FOUND = -1103,
        SQLE_TOO_MANY_USERS = -1104,
        SQLE_TOO_MANY_PUBLICATIONS = -1106,
        SQLE_TOO_MANY_BLOB_REFS = -1107,
        SQLE_KEYLESS_ENCRYPTION = -1109,
        SQLE_SYNC_NOT_REENTRANT = -1110,
        SQLE_SYNC_INFO_REQUIRED = -1111,
        SQLE_ROW_EXCEEDS_PAGE_SIZE = -1117,
        SQLE_CANNOT_CHANGE_ML_REMOTE_ID = -1118,
        SQLE_MAX_ROW_SIZE_EXCEEDED = -1132,
        SQLE_MIRROR_FILE_MISMATCH = -1138,
        SQLE_USER_ALREADY_EXISTS = -1198,
        SQLE_SYNC_PROFILE_NOT_FOUND = -1217,
        SQLE_SYNC_PROFILE_ALREADY_EXISTS = -1223,
        SQLE_SYNC_PROFILE_INVALID = -1224,
        SQLE_TOO_MANY_CURSORS = -1230,
        /// <summary>
        /// This negative value and SQLE_EVENT_NOTIFICATION_QUEUE_NOT_FOUND_WARN at 148 share a name
        /// stem but differ in sign; code looking for a missing queue must test both.
        /// </summary>
        SQLE_EVENT_NOTIFICATION_QUEUE_NOT_FOUND = -1263,
        SQLE_INVALID_EVENT_OBJECT_NAME = -1264,
        SQLE_EVENT_OBJECT_ALREADY_EXISTS = -1265,
        SQLE_EVENT_NOTIFICATION_QUEUE_TIMEOUT = -1266,
        SQLE_EVENT_PARAMETER_NOT_FOUND = -1267,
        SQLE_SYNCHRONIZATION_IN_PROGRESS = -1272,
        SQLE_MAX_STRING_LENGTH_EXCEEDED = -1313,
        SQLE_SCRIPT_MISSING_DELIMITER = -1315,
        SQLE_TABLE_MUST_SYNCHRONIZE_IN_PUB = -1328,
        SQLE_INVALID_DOWNLOAD_VALUE = -1382,
        SQLE_MOBILINK_AUTHENTICATION_FAILED = -1497,
        SQLE_UNKNOWN_PROPERTY = -1498,
        SQLE_UNKNOWN_COLLATION = -1506,
        SQLE_ULTRALITE_DEPLOY_FILE_INVALID = -1625,
        SQLE_SACI_VERSION_MISMATCH = -1740,
        /// <summary>
        /// From here to SQLE_TRUNCATED the values are positive and listed in descending order, from
        /// 151 down to 101; together with 100 and 145 these are the only positive members.
        /// </summary>
        SQLE_DATABASE_RECOVERED = 151,
        SQLE_NO_TABLES_TO_SYNCHRONIZE = 150,
        SQLE_EVENT_NOTIFICATION_QUEUE_NOT_FOUND_WARN = 148,
        SQLE_EVENT_NOTIFICATIONS_LOST = 147,
        SQLE_EVENT_NOTIFICATION_QUEUE_FULL = 146,
        SQLE_MIRROR_FILE_REQUIRES_CHECKSUMS = 144,
        SQLE_CORRUPT_PAGE_READ_RETRY = 143,
        SQLE_DUPLICATE_OPTION = 139,
        SQLE_ROW_DELETED_TO_MAINTAIN_REFERENTIAL_INTEGRITY = 137,
        SQLE_ROW_DROPPED_DURING_SCHEMA_UPGRADE = 130,
        SQLE_CANNOT_EXECUTE_STMT = 111,
        SQLE_TRUNCATED = 101,
        /// <summary>
        /// These three close the list with negative values again, so the enum does not end on a
        /// sign boundary; sorted by value they fall between -1382 and -1496.
        /// </summary>
        SQLE_SLERR_SRID_UNKNOWN = -1409,
        SQLE_SLERR_NO_XFORM_DEF = -1444,
        SQLE_SLERR_CREATE_INDEX_UNIQUE = -1453,
    }
};

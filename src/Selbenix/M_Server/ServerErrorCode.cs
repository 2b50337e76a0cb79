/*
 * Pairs server error codes with message strings. The codes are set by hand rather than by
 * position: zero for no internet, a positive code for an unreachable server, and negative codes
 * for the remaining cases.
 */
namespace Selbenix.M_Server
{
    // Please follow the same order as the ServerClass
    public enum ServerErrorCode
    {
        #region ServerErrorCode
        NO_INTERNET = 0,
        SERVER_NOT_REACHABLE = 408,
        /// <summary>
        /// A cast from int to this enum is not checked, so a code missing from this list yields an
        /// unnamed value instead of an error.
        /// </summary>
        SERVER_UNEXPECTED_ERROR = -1,

        PP_SESSION_EMPTY = -2,
        SESSION_OR_USER_NULL = -3
        #endregion
    }

    // Please match for all Server Error Code message
    public static class ServerErrorsMsg
    {
        #region ServerErrorsMsg
        public const string SERVER_NOT_REACHABLE = "Server not reachable";
        public const string SERVER_UNEXPECTED_ERROR = "Unexpected error";
        public const string DEVICE_NOT_COMPATIBLE = "Device not compatible";
        public const string DEVICE_TO_CHECK = "Device to check";
        public const string DEVICE_NOT_IN_DATABASE = "Device not in DataBase";
        public const string NO_INTERNET = "No internet";

        #endregion
    }
}

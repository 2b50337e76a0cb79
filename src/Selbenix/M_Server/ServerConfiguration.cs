/*
 * Holds base endpoints for devices, users and sessions, plus a mutable GET timeout and logging
 * flag.
 */
namespace Selbenix.M_Server
{
    public static class ServerConfiguration
    {
        public const string DEVICE = "https://api.service.example/api/device/";
        public const string USER = "https://api.service.example/api/user/";
        public const string SESSION = "https://api.service.example/api/session/";

        public static int SERVER_REQUEST_GET_TIMEOUT = 5;
        public static bool LOG = false;
    }
}

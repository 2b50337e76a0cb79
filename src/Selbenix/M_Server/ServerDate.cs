/*
 * Defaults to the UTC time at construction, in sortable format with its "T" replaced by a space.
 */
namespace Selbenix.M_Server
{
    using System;

    [Serializable]
    public class ServerDate : NorvovelBaseClass
    {
        public string date = DateTime.UtcNow.ToString("s").Replace("T", " ");
        public int timezone_type = 3;
        public string timezone = "UTC";
    }
}

namespace Selbenix.M_Server
{
    using System;

    [Serializable]
    public class ServerException : NorvovelBaseClass
    {
        public int code = -1;
        public string message = "Unexpected error";
    }
}

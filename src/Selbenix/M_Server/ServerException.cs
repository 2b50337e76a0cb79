/*
 * Error payload whose defaults describe an unexpected server error; ServerResponse fills it from
 * failed replies.
 */
namespace Selbenix.M_Server
{
    using System;

    [Serializable]
    public class ServerException : NorvovelBaseClass
    {
        public int code = (int)ServerErrorCode.SERVER_UNEXPECTED_ERROR;
        public string message = ServerErrorsMsg.SERVER_UNEXPECTED_ERROR;
    }
}

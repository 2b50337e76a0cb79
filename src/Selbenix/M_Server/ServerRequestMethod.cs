/*
 * Names three HTTP request methods, GET, POST and PUT, with GET as the default.
 */
namespace Selbenix.M_Server
{
    public enum ServerRequestMethod
    {
        #region ServerRequestMethod
        GET,
        POST,
        PUT
        #endregion
    }
}

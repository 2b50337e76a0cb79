/*
 * Token pair that ServerUser stores in PlayerPrefs after a successful login or refresh.
 */
namespace Selbenix.M_Server
{
    using System;

    [Serializable]
    public class Session : NorvovelBaseClass
    {
        public string token = string.Empty;
        public string refresh = string.Empty;
    }
}

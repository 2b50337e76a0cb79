namespace Selbenix.M_Detection
{
    /// <summary>
    /// The different configuration the scarecrow platform can have. Please follow the same order as the ServerErrorCode enumerator
    /// </summary>
    public enum DetectionConfiguration
    {
        #region DetectionConfiguration
        None,
        NoInternet,
        Timeout,
        Error,
        NotSet,
        Incompatible,
        PlayerPrefs,
        Local,
        Online
        #endregion

    }
}

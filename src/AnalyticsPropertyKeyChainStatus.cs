/// <summary>
/// Names three keychain states, with Empty as the zero default value.
/// </summary>
public enum AnalyticsPropertyKeyChainStatus
{
    #region AnalyticsPropertyKeyChainStatus
    Empty,
    NotEmpty,
    TokenOK,
    #endregion
}

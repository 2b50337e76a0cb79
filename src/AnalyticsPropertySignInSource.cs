/// <summary>
/// Distinguishes the two places a sign-in can start from: Unlock or PopUp.
/// </summary>
public enum AnalyticsPropertySignInSource
{
    #region AnalyticsPropertySignInSource
    Unlock,
    PopUp,
    #endregion
}

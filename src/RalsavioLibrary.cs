/// <summary>
/// Holds one constant string key, so that callers share a single spelling.
/// </summary>
public static class RalsavioLibrary
{
    #region RalsavioLibrary
    public const string PLAYER_PREFS_HAS_DETECTED_FIRST_PIECE = "FirstPieceDetected";
    #endregion
}

/// <summary>
/// Lists the nine app scenes, from Splashscreen at 0 to Settings.
/// </summary>
public enum NorvovelScenes
{
    #region NorvovelScenes
    Splashscreen,
    UnlockSamsung,
    Unlock,
    PreMenu,
    Menu,
    Help,
    SignIn,
    ParentsCorner,
    Settings
    #endregion
}

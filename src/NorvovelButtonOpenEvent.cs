/// <summary>
/// Lists what a button can open, with None as the zero default value.
/// </summary>
public enum NorvovelButtonOpenEvent
{
    #region NorvovelButtonOpenEvent
    None,
    URL,
    Scene,
    SimpleApplication,
    SelbenixApplication
    #endregion
}

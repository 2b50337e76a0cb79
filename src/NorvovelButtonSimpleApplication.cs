/// <summary>
/// Lists five outside applications a button can open, plus None.
/// </summary>
public enum NorvovelButtonSimpleApplication
{
    #region NorvovelButtonSimpleApplication
    None,
    Facebook,
    Instagram,
    Twitter,
    Youtube,
    Email
    #endregion
}

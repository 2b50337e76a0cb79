/// <summary>
/// Lists twelve app identifiers, with Framework as value 0 and the default.
/// </summary>
public enum NorvovelAppString
{
    #region Enum NorvovelAppString
    Framework,
    DIXD,
    J100,
    POM,
    VOCA,
    BBBOX,
    ALPHA,
    LALAEN,
    KK,
    LORRENIX,
    POMDEMO,
    SHAPETOGETHER,
    #endregion
}

/// <summary>
/// Names four ways to case text, with Normal as the zero default.
/// </summary>
public enum TextCase
{
    #region TextCase
    Normal,
    LowerCase,
    UpperCase,
    Capitalize
    #endregion
}

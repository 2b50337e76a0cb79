/// <summary>
/// Distinguishes the two kinds of user, with Parent as the zero default.
/// </summary>
public enum UserType
{
    #region UserType
    Parent,
    Teacher
    #endregion
}

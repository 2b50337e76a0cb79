/// <summary>
/// Lists two environments on an int base, with Release as value 0.
/// </summary>
public enum EnvironmentType : int
{
    #region EnvironmentType
    Release,
    Production,
    #endregion
}

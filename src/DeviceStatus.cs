/// <summary>
/// Lists device compatibility states; the zero default is Compatible, not NotSet.
/// </summary>
public enum DeviceStatus
{
    #region DeviceStatus
    Compatible,
    Incompatible,
    NotSet
    #endregion
}

/// <summary>
/// Lists eight swipe directions, straight and diagonal, plus None as zero.
/// </summary>
public enum Swipe
{
    #region Swipe
    None,
    Up,
    Down,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight
    #endregion
}

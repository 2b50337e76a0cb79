/// <summary>
/// Lists button transition styles, including two Norvovel variants, plus None.
/// </summary>
public enum NorvovelButtonTransition
{
    #region NorvovelButtonTransition
    None,
    ColorTint,
    SpriteSwap,
    Animation,
    NorvovelSpriteSwap,
    NorvovelColorTint
    #endregion
}

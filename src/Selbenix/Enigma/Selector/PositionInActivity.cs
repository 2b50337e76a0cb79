namespace Selbenix.Enigma.Selector
{
    /// <summary>
    /// Enumeration of the different positions on the screen of the selector in the train of the activity 2
    /// With the backpart of the train (left now)
    /// </summary>
    public enum PositionInActivity
    {
        #region PositionInActivity
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Top,
        Bottom,
        #endregion
    }
}

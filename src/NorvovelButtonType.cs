/// <summary>
/// Names three button kinds, Button, Toggle and Radio, valued 0 to 2.
/// </summary>
public enum NorvovelButtonType
{
    #region NorvovelButtonType
    Button,
    Toggle,
    Radio
    #endregion
}

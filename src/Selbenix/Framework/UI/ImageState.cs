namespace Selbenix.Framework.UI
{
    /// <summary>
    /// The different states the image can be in
    /// </summary>
    public enum ImageState
    {
        #region ImageState
        Idle,       // The image is not animated but displayed 
        Animated    // The image is playing its animation
        #endregion
    }
}

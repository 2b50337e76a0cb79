/*
 * Pairs a player index with an animated NorvovelImage in one serializable value.
 */
using System;
using Selbenix.Framework.UI;

[Serializable]
public struct animatedImagesComponent
{
    #region animatedImagesComponent
    public int indexPlayer;
    public NorvovelImage animatedImage;
    #endregion
}

/*
 * Holds a device's width and height as two serializable integers.
 */
using System;

[Serializable]
public struct DeviceDimensions
{
    #region DeviceDimensions
    public int width;
    public int height;
    #endregion
}

/*
 * Lists nine component animations valued 0 to 8, as the comments show; adding one mid-list
 * renumbers every later value.
 */
namespace Selbenix.M_Literacy.Activities
{
    public enum ComponentAnimation
    {
        #region ComponentAnimation
        Shake,          // 0
        Bounce,         // 1
        Rotate,         // 2
        Wave,           // 3
        Error,          // 4
        ErrorKK,        // 5
        GoToLeft,       // 6
		GoToRight,		// 7
        SetScaleToOne   // 8
        #endregion
    }
}

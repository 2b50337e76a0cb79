/*
 * Declares a two-value font key enum and an interface with a settable boolean state.
 */
using UnityEngine.Audio;

namespace Selbenix
{
    public enum FontKey { Primary, Secondary }
    public interface ISwitcher
    {
        #region ISwitcher
        bool CurrentState { get; set; }
        #endregion
    }
}

/*
 * Names four menu animations: display or hide, each either animated or instant.
 */
namespace Selbenix.M_Literacy.Sequencer.Menu
{
    public enum MenuAnimation
    {
        #region MenuAnimation
        Display,            // 0
        DisplayInstant,     // 1
        Hide,               // 2
        HideInstant         // 3
        #endregion
    }
}

/*
 * Names the two animations a stamp box can play: Shake and Flash.
 */
namespace Selbenix.Enigma
{
	public enum StampBoxAnimation
    {
        #region StampBoxAnimation
        Shake,
		Flash
        #endregion
    }
}

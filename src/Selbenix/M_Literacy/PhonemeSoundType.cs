/*
 * Names three phoneme sound variants: Normal by default, Funny and Long.
 */
namespace Selbenix.M_Literacy
{
    public enum PhonemeSoundType
    {
        #region PhonemeSoundType
        Normal,
        Funny,
        Long
        #endregion
    }
}

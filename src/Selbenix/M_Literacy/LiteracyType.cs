/*
 * Names two literacy types, with Selbenix as zero and Ralsavio as one.
 */
namespace Selbenix.M_Literacy
{

    public enum LiteracyType
    {
        #region LiteracyType
        Selbenix,
        Ralsavio
        #endregion
    }
}

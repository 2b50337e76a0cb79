/*
 * Names eight rules by what they test, valued 0 to 7 as the trailing comments record; inserting
 * one mid-list shifts every later value and leaves those comments stale.
 */
namespace Selbenix.M_Literacy
{
    public enum RuleName
    {
        #region RuleName
        ContainsAtLeastOneGrapheme,                 // 0
        ContainsAtLeastOneTagAndOneGrapheme,        // 1
        ContainsOnlyTheseGraphemes,                 // 2
        ContainsAtLeastOneTag,                      // 3
        ContainsAllTags,                            // 4
        ContainsNbGraphemes,                        // 5
        NbLettersMax,                               // 6       
        AllWords                                    // 7   
        #endregion
    }
}

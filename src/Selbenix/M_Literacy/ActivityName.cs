/*
 * Lists nineteen literacy activities with implicit values 0 to 18, as the trailing comments
 * record. Inserting a member renumbers every later one and leaves those comments stale. The order
 * differs from ActivityPrefabType, so casting between the two by integer picks another activity:
 * ActivityName.Vocabulary is 1, but ActivityPrefabType 1 is DifferentSoundsForSameGrapheme.
 */
using UnityEngine;

namespace Selbenix.M_Literacy
{
    public enum ActivityName
    {
        #region ActivityName
        SoundIntroduction,                  // 0
        Vocabulary,                         // 1
        WriteWord,                          // 2
        WriteGrapheme,                      // 3
        ISpyPictures,                       // 4
        ISpyWords,                          // 5
        Read,                               // 6
        SightWords,                         // 7
        WhereSound,                         // 8
        WhatSound,                          // 9
        WhatDoYouSee,                       // 10
        WhatDoYouHear,                      // 11
        WhatIs,                             // 12
        SpotDifferentWord,                  // 13
        ListOfWords,                        // 14
        ReadSentences,                      // 15
        DifferentGraphemesForSameSound,     // 16
        DifferentSoundsForSameGrapheme,     // 17
        NumberOfGraphemes                   // 18
        #endregion
    }
}

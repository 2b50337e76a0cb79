/*
 * Lists eighteen activity prefab kinds, valued 0 to 17 in declaration order. It is one shorter
 * than ActivityName because a single ISpy value appears where ActivityName has ISpyPictures and
 * ISpyWords, so the two enums do not line up by integer: NumberOfGraphemes is 17 here and 18
 * there.
 */
namespace Selbenix.M_Literacy
{
    public enum ActivityPrefabType
    {
        #region ActivityPrefabType
        DifferentGraphemesForSameSound,     //0
        DifferentSoundsForSameGrapheme,     //1
        SpotDifferentWord,                  //2
        Vocabulary,                         //3
        ISpy,                               //4
        ListOfWords,                        //5
        Read,                               //6
        ReadSentence,                       //7
        SightWords,                         //8
        SoundIntroduction,                  //9
        WhatDoYouHear,                      //10
        WhatDoYouSee,                       //11
        WhatIs,                             //12
        WhatSound,                          //13
        WhereSound,                         //14
        WriteWord,                          //15
        WriteGrapheme,                      //16
        NumberOfGraphemes                   //17
        #endregion
    }
}

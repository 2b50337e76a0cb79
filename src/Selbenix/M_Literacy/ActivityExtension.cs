/*
 * Maps each literacy activity to its prefab type, its word-count limits and its localized title.
 * The overloads that take an Activity parse the activity's name string into an ActivityName and
 * hand off to the enum overloads, so that string must match an enum member exactly. getDisplayName
 * also reads the activity's graphemePositions to choose between title keys for WhatIs and
 * WriteGrapheme, then passes the chosen key to LocalizationManager. Nothing here holds state;
 * every method is a lookup through a switch.
 */
using Selbenix.M_Localization;
using Selbenix.Utils;
using System;
using UnityEngine;

namespace Selbenix.M_Literacy
{
    /// <summary>
    /// Adding an ActivityName means revisiting each switch here: an unmatched name gets the prefab
    /// fallback with an error log, a word count of 1 or an empty title, with no warning in the last
    /// two cases.
    /// </summary>
    public static class ActivityExtension
    {
        /// <summary>
        /// Resolves which prefab layout plays an activity; most names map one to one onto a prefab
        /// type of the same name.
        /// </summary>
        public static ActivityPrefabType getActivityPrefabType(this ActivityName _name)
        {
            // Fallback returned for any name with no case, so an unmapped activity still gets a
            // prefab instead of failing.
            ActivityPrefabType actType = ActivityPrefabType.DifferentGraphemesForSameSound;
            switch (_name)
            {
                case ActivityName.DifferentGraphemesForSameSound: actType = ActivityPrefabType.DifferentGraphemesForSameSound; break;
                case ActivityName.DifferentSoundsForSameGrapheme: actType = ActivityPrefabType.DifferentSoundsForSameGrapheme; break;
                case ActivityName.SpotDifferentWord: actType = ActivityPrefabType.SpotDifferentWord; break;
                // Both ISpy variants fall through to the single ISpy prefab, so they differ only
                // in content, not in layout.
                case ActivityName.ISpyPictures:
                case ActivityName.ISpyWords: actType = ActivityPrefabType.ISpy; break;
                case ActivityName.ListOfWords: actType = ActivityPrefabType.ListOfWords; break;
                case ActivityName.Read: actType = ActivityPrefabType.Read; break;
                // The singular ReadSentence prefab type serves the plural ReadSentences activity
                // name.
                case ActivityName.ReadSentences: actType = ActivityPrefabType.ReadSentence; break;
                case ActivityName.SightWords: actType = ActivityPrefabType.SightWords; break;
                case ActivityName.SoundIntroduction: actType = ActivityPrefabType.SoundIntroduction; break;
                case ActivityName.Vocabulary: actType = ActivityPrefabType.Vocabulary; break;
                case ActivityName.WriteGrapheme: actType = ActivityPrefabType.WriteGrapheme; break;
                case ActivityName.WriteWord: actType = ActivityPrefabType.WriteWord; break;
                case ActivityName.WhatDoYouHear: actType = ActivityPrefabType.WhatDoYouHear; break;
                case ActivityName.WhatDoYouSee: actType = ActivityPrefabType.WhatDoYouSee; break;
                case ActivityName.WhatIs: actType = ActivityPrefabType.WhatIs; break;
                case ActivityName.WhatSound: actType = ActivityPrefabType.WhatSound; break;
                case ActivityName.WhereSound: actType = ActivityPrefabType.WhereSound; break;
                case ActivityName.NumberOfGraphemes: actType = ActivityPrefabType.NumberOfGraphemes; break;
                default:
                    // Only logs; execution continues and the method returns the
                    // DifferentGraphemesForSameSound fallback.
                    Debug.LogError(_name + " does not have type. Correct the switch by adding your activity name");
                    break;
            }

            return actType;
        }

        public static int nbWordsByGrapheme(this Activity _activity)
        {
            // Enum.Parse is case-sensitive by default and throws ArgumentException when the name
            // matches no ActivityName member.
            return ((ActivityName)Enum.Parse(typeof(ActivityName), _activity.name)).nbWordsByGrapheme();
        }

        /// <summary>
        /// Configuration to use when a word can be linked with another.
        /// </summary>
        public static int nbWordsByGrapheme(this ActivityName _name)
        {
            // Only WhatDoYouSee and WhatDoYouHear use three linked words per grapheme; every other
            // activity uses one.
            int nb = 1;
            switch (_name)
            {
                case ActivityName.WhatDoYouSee:
                case ActivityName.WhatDoYouHear:
                    nb = 3;
                    break;
            }

            return nb;
        }

        /// <summary>
        /// Configuration max of words for the specified game, 
        /// use this configuration when possible, each word are not link together.
        /// </summary>
        public static int nbWordsMax(this Activity _activity)
        {
            // Same name-to-enum parse as nbWordsByGrapheme, with the same exception on an unknown
            // name.
            return ((ActivityName)Enum.Parse(typeof(ActivityName), _activity.name)).nbWordsMax();
        }
        public static int nbWordsMax(this ActivityName _name)
        {
            // Ranges from 1 to 6; for example ISpyWords allows 6 words, WhatIs 4, and Read, which
            // has no case, keeps 1.
            int nb = 1;
            switch (_name)
            {
                case ActivityName.WriteWord:
                case ActivityName.WriteGrapheme:
                case ActivityName.WhereSound:
                case ActivityName.SpotDifferentWord:
                case ActivityName.ListOfWords:
                    nb = 3;
                    break;
                case ActivityName.WhatIs:
                    nb = 4;
                    break;
                case ActivityName.SightWords:
                    nb = 5;
                    break;
                case ActivityName.Vocabulary:
                case ActivityName.ISpyPictures:
                case ActivityName.ISpyWords:
                    nb = 6;
                    break;
            }

            return nb;
        }

        /// <summary>
        /// Picks a localization key from the activity name, refined by grapheme positions for two
        /// activities, then localizes it. Names with no case, such as Read, ReadSentences and
        /// SoundIntroduction, return an empty string.
        /// </summary>
        public static string getDisplayName(this Activity _activity)
        {
            string result = string.Empty;
            ActivityName name = (ActivityName)Enum.Parse(typeof(ActivityName), _activity.name);
            switch (name)
            {
                case ActivityName.WhatDoYouHear:
                    result = "txt-sequence-whatdoyouhear";
                    break;
                case ActivityName.WhatDoYouSee:
                    result = "txt-sequence-whatdoyousee";
                    break;
                case ActivityName.WhatIs:
                    // For WhatIs, the position flags only decide whether the first-position title
                    // is shown; any other positions get the general title.
                    if(_activity.graphemePositions.hasFlag(GraphemePositions.First))
                    {
                        result = "txt-sequence-whatisfirst"; 
                    }
                    else
                    {
                        result = "txt-sequence-whatis";
                    }
                    break;
                case ActivityName.ISpyPictures:
                    result = "txt-sequence-ispypictures";
                    break;
                case ActivityName.ISpyWords:
                    result = "txt-sequence-ispywords";
                    break;
                case ActivityName.Vocabulary:
                    result = "txt-sequence-vocabulary";
                    break;
                case ActivityName.SightWords:
                    result = "txt-sequence-sightwords";
                    break;
                case ActivityName.SpotDifferentWord:
                    result = "txt-sequence-spotdifferentword";
                    break;
                case ActivityName.ListOfWords:
                    result = "txt-sequence-listofwords";
                    break;
                case ActivityName.WhereSound:
                    result = "txt-sequence-wheresound";
                    break;
                case ActivityName.WriteWord:
                    result = "txt-sequence-writewords";
                    break;
                case ActivityName.NumberOfGraphemes:
                    result = "txt-sequence-numberofgraphemes";
                    break;
                case ActivityName.DifferentGraphemesForSameSound:
                    result = "txt-sequence-differentgraphemesforsamesound";
                    break;
                case ActivityName.DifferentSoundsForSameGrapheme:
                    result = "txt-sequence-differentsoundsforsamegrapheme";
                    break;
                case ActivityName.WriteGrapheme:
                    // Order matters: First together with Last is tested before First alone, so
                    // both flags give the random key. Middle is checked only when First is absent,
                    // and no flags also give the random key.
                    if(_activity.graphemePositions.hasFlag(GraphemePositions.First) && _activity.graphemePositions.hasFlag(GraphemePositions.Last))
                    {
                        result = "txt-sequence-graphemerandom";
                    }
                    else if (_activity.graphemePositions.hasFlag(GraphemePositions.First))
                    {
                        result = "txt-sequence-graphemefirst";
                    }
                    else if (_activity.graphemePositions.hasFlag(GraphemePositions.Middle))
                    {
                        result = "txt-sequence-graphememiddle";
                    }
                    else if (_activity.graphemePositions.hasFlag(GraphemePositions.Last))
                    {
                        result = "txt-sequence-graphemelast";
                    }
                    else
                    {
                        result = "txt-sequence-graphemerandom";
                    }
                    break;
            }

            // Skipping localization for an empty key keeps the unmatched-activity result an empty
            // string rather than passing an empty key to LocalizationManager.
            if(!string.IsNullOrEmpty(result))
            {
                result = LocalizationManager.getLocalizedText(result, true);
            }

            return result;
        }
    }
}

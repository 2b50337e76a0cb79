/*
 * Finds the audio clip for a spoken activity statement by building a Resources path of the form
 * Audio/Localized/{lang}/ActivitiesStatement/{name}[-{n}]_{lang}. Praise statements such as Good
 * or Yes are swapped for a random praise entry taken from a table for the current app and
 * language, and a numbered variant is added when that entry lists one. Other statements keep their
 * own name and get a random variant number from a second pair of tables, or no number when the
 * tables have no entry. GameManager.appName selects the LORRENIX tables; every other app uses the
 * LalaEn tables. Two static fields keep the previous choice so that back-to-back calls try not to
 * repeat it; this state is shared by all callers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selbenix.Utils;
using Selbenix.M_Localization;
using System.Runtime.CompilerServices;
using static Selbenix.M_Localization.Core.LocalizationManagerType;

namespace Selbenix.M_Literacy
{
    public static class StatementExtension
    {
      
        /// <summary>
        /// Last variant number returned by getRandomSuffixStatement, shared across every statement
        /// name and language, so the repeat check compares against whichever statement played
        /// before.
        /// </summary>
        static int indexOfLastRandomStatement = 0;
        /// <summary>
        /// Last praise entry picked by getRandomWinEquivalentStatement; it starts as a
        /// default-constructed entry.
        /// </summary>
        static StatementSuffixNumber lastEquivalentStatementUsed = new StatementSuffixNumber();

        /// <summary>
        /// Returns the clip, or null after a warning when nothing exists at the built path.
        /// Example: en_GB under LORRENIX, praise entry Yes with 6 variants and a roll of 4 gives
        /// Audio/Localized/en_GB/ActivitiesStatement/Yes-4_en_GB.
        /// </summary>
        public static AudioClip getAudioClip(this StatementName _name, M_Localization.Core.LocalizationManagerType _localizationType = mainLanguage)
        {
            LanguageCode lang = LocalizationManager.GetLanguageCodeFromType(_localizationType);

            var builder = new StringBuilder();
            builder.Append("Audio/Localized/");
            builder.Append(lang.ToString());
            builder.Append("/ActivitiesStatement/");
            switch (_name)
            {
                case StatementName.Good:
                case StatementName.Great:
                case StatementName.Ok:
                case StatementName.Right:
                case StatementName.Excellent:
                case StatementName.Excellent2:
                case StatementName.Yes: 
                    // The returned entry need not match _name; asking for Ok in zh_CN under
                    // LORRENIX can yield Good, Great, Excellent or Excellent2, and that entry's
                    // name is what goes into the path.
                    StatementSuffixNumber winStatement = getRandomWinEquivalentStatement(_name, lang);
                    builder.Append(winStatement.name);
                    if (winStatement.numberOfSuffixe > 0)
                    {
                        builder.Append("-");
                        // Unity's integer Range excludes its upper bound, so adding 1 gives 1
                        // through numberOfSuffixe inclusive. Unlike the praise name, this number
                        // gets no repeat check.
                        builder.Append(UnityEngine.Random.Range(1, winStatement.numberOfSuffixe + 1));
                    }
                    break;
                default:
                    builder.Append(_name);
                    // A return of 0 means the table has no variant count for this name, so the
                    // path uses the bare name.
                    int suffixIndex = getRandomSuffixStatement(_name, lang);
                    if (suffixIndex > 0)
                    {
                        builder.Append("-");
                        builder.Append(suffixIndex.ToString());
                    }
                    break;
            }

            builder.Append("_");
            builder.Append(lang.ToString());

            AudioClip clip = Resources.Load<AudioClip>(builder.ToString());

            if (clip == null)
            {
                Debug.LogWarning("StatementNames getAudioClip: " + _name + "_" + lang.ToString() + " has no sound");
            }
            return clip;
        }


        /// <summary>
        /// Praise entries per language for LORRENIX, each giving how many numbered clip variants
        /// exist. en_US offers only Yes, and a language missing from the table leads to the error
        /// fallback.
        /// </summary>
        static Dictionary<LanguageCode, List<StatementSuffixNumber>> winEquivalentStatementSuffixeNumberLORRENIX = new Dictionary<LanguageCode, List<StatementSuffixNumber>>
        {
            {   LanguageCode.en_GB, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.Good, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Great, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Ok, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Right, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Yes, numberOfSuffixe = 6},
                }
            },
            {   LanguageCode.en_US, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.Yes, numberOfSuffixe = 6},
                }
            },
            {   LanguageCode.zh_CN, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.Good, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.Great, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.Excellent, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.Excellent2, numberOfSuffixe = 6},
                }
            }
        };

        /// <summary>
        /// Praise table for every app other than LORRENIX; it covers only en_GB and en_US, with
        /// some counts differing from the LORRENIX table.
        /// </summary>
        static Dictionary<LanguageCode, List<StatementSuffixNumber>> winEquivalentStatementSuffixeNumberLalaEn = new Dictionary<LanguageCode, List<StatementSuffixNumber>>
        {
            {   LanguageCode.en_GB, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.Good, numberOfSuffixe = 4},
                    new StatementSuffixNumber {name = StatementName.Great, numberOfSuffixe = 4},
                    new StatementSuffixNumber {name = StatementName.Ok, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Right, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Yes, numberOfSuffixe = 6},
                }
            },
            {   LanguageCode.en_US, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.Good, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Great, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Ok, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.Right, numberOfSuffixe = 2},
                    new StatementSuffixNumber {name = StatementName.Yes, numberOfSuffixe = 5},
                }
            }
        };

        static StatementSuffixNumber getRandomWinEquivalentStatement(this StatementName _name, LanguageCode _langue)
        {
            var suffixNumbers = new List<StatementSuffixNumber>();
            // LALAEN and any unrecognized app name share the default branch.
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX:
                    // FirstOrDefault over a dictionary yields a default KeyValuePair whose Value
                    // is null when the language is absent; the null check below handles that.
                    suffixNumbers = winEquivalentStatementSuffixeNumberLORRENIX.FirstOrDefault(equi => equi.Key == _langue).Value;
                    break;

                case NorvovelAppString.LALAEN:
                default:
                    suffixNumbers = winEquivalentStatementSuffixeNumberLalaEn.FirstOrDefault(equi => equi.Key == _langue).Value;
                    break;
            }

            if (suffixNumbers == null || !suffixNumbers.Any())
            {
                Debug.LogError("No StatementSuffixNumber for statement win, asked: " + _name + " in " + _langue);
                // The fallback carries only the requested name, without any variant count set from
                // the tables.
                return new StatementSuffixNumber { name = _name };
            }

            // Range with an exclusive upper bound of Count always yields a valid list index, from
            // 0 to Count - 1.
            int randomIndex = UnityEngine.Random.Range(0, suffixNumbers.Count());
            StatementSuffixNumber chosenStatement = suffixNumbers[randomIndex];

            if (lastEquivalentStatementUsed.name == chosenStatement.name)
            {
                // Moves to the next entry and wraps around the list. Example: in the five-entry
                // en_GB list, index 4 repeating Yes becomes (4 + 1) % 5 = 0, which is Good. With a
                // one-entry list the wrap lands on the same entry, so it repeats.
                randomIndex = (randomIndex + 1) % suffixNumbers.Count();
                chosenStatement = suffixNumbers[randomIndex];
            }

            // Saved after the repeat check, so the next call compares against the entry actually
            // returned.
            lastEquivalentStatementUsed = chosenStatement;
            return chosenStatement;
        }

        /// <summary>
        /// Variant counts for non-praise statements under LORRENIX. A statement not listed for a
        /// language gets no numbered suffix.
        /// </summary>
        static Dictionary<LanguageCode, List<StatementSuffixNumber>> statementSuffixeNumberLORRENIX = new Dictionary<LanguageCode, List<StatementSuffixNumber>>{
            {   LanguageCode.en_GB, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.ThisIs, numberOfSuffixe = 6},
                    new StatementSuffixNumber {name = StatementName.ThisIsSad, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.ShowMe, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.YesYouHear, numberOfSuffixe = 6},
                    new StatementSuffixNumber {name = StatementName.YouNeed, numberOfSuffixe = 2},
                }
            },
            {   LanguageCode.en_US, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.ThisIs, numberOfSuffixe = 6},
                    new StatementSuffixNumber {name = StatementName.ThisIsSad, numberOfSuffixe = 3},
                    new StatementSuffixNumber {name = StatementName.ShowMe, numberOfSuffixe = 6},
                }
            },
            {   LanguageCode.zh_CN, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.ThisIs, numberOfSuffixe = 7},
                    new StatementSuffixNumber {name = StatementName.ThisIsSad, numberOfSuffixe = 4},
                    new StatementSuffixNumber {name = StatementName.ShowMe, numberOfSuffixe = 6},
                }
            }

        };

        /// <summary>
        /// Non-praise variant counts for every app other than LORRENIX; NowShowMe and YesThisIs
        /// appear only here.
        /// </summary>
        static Dictionary<LanguageCode, List<StatementSuffixNumber>> statementSuffixeNumberLalaEn = new Dictionary<LanguageCode, List<StatementSuffixNumber>>{
            {   LanguageCode.en_GB, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.NowShowMe, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.ShowMe, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.ThisIs, numberOfSuffixe = 6},
                    new StatementSuffixNumber {name = StatementName.ThisIsSad, numberOfSuffixe = 2},
                    new StatementSuffixNumber {name = StatementName.YesThisIs, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.YesYouHear, numberOfSuffixe = 8},
                    new StatementSuffixNumber {name = StatementName.YouNeed, numberOfSuffixe = 2},
                }
            },
            {   LanguageCode.en_US, new List<StatementSuffixNumber> {
                    new StatementSuffixNumber {name = StatementName.ShowMe, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.ThisIs, numberOfSuffixe = 5},
                    new StatementSuffixNumber {name = StatementName.ThisIsSad, numberOfSuffixe = 2},
                    new StatementSuffixNumber {name = StatementName.YesThisIs, numberOfSuffixe = 5},
                }
            }
        };

        /// <summary>
        /// Returns a variant number from 1 to the statement's count, or 0 when the language table
        /// is missing or empty, or when it does not list the name.
        /// </summary>
        static int getRandomSuffixStatement(this StatementName _name, LanguageCode _langue)
        {
            List<StatementSuffixNumber > suffixNumbers = new List<StatementSuffixNumber>() ;
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX: 
                    suffixNumbers = statementSuffixeNumberLORRENIX.FirstOrDefault(equi => equi.Key == _langue).Value; 
                    break;

                default: 
                    suffixNumbers = statementSuffixeNumberLalaEn.FirstOrDefault(equi => equi.Key == _langue).Value;
                    break;
            }

            if (suffixNumbers == null)
            {
                Debug.Log(_langue.ToString() + " not found in dictionnary");
                return 0;
            }

            if (!suffixNumbers.Any())
            {
                return 0;
            }

            if (suffixNumbers.Where(statement => statement.name == _name).Any())
            {
                StatementSuffixNumber statementSuffix = suffixNumbers.Where(statement => statement.name == _name).First();
                // Example: ThisIs with 6 variants rolls a number from 1 to 6.
                int randomIndex = UnityEngine.Random.Range(1, statementSuffix.numberOfSuffixe + 1);

                // Example: with 3 variants, a roll of 3 right after a 3 becomes 4, which exceeds
                // the count and wraps to 1. With a count of 1 the wrap goes back to 1, so that
                // variant repeats.
                if (randomIndex == indexOfLastRandomStatement)
                {
                    randomIndex += 1;
                    if (randomIndex > statementSuffix.numberOfSuffixe)
                    {
                        randomIndex = 1;
                    }
                }

                // Saved whatever the statement name, so the next call for a different statement is
                // still compared with this number.
                indexOfLastRandomStatement = randomIndex;
                return indexOfLastRandomStatement;
            }

            return 0;

        }
    }
}

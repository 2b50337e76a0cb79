/*
 * Extension methods on Word and on sequences of Word that a literacy module uses to render,
 * classify and select words. Rendering builds rich-text strings with one color tag per grapheme,
 * or one tag for a whole sight word, and reads display preferences from PlayerPrefsUtility on
 * every call. Classification parses dot-separated tags whose first segment must match
 * GameManager.appName, and positional checks test graphemes or phoneme sounds at the start, middle
 * or end. Assets are loaded from Resources by path, and the near-match queries return words of
 * equal grapheme count that differ in exactly one position.
 */
using Selbenix;
using Selbenix.Framework;
using Selbenix.M_Localization;
using Selbenix.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

namespace Selbenix.M_Literacy
{
    public static class WordExtension
    {
        #region Properties
        private static Dictionary<string, int> _graphemeStat;
        private static Func<Word, bool> _wordsWithGraphemeAtStart;
        private static Func<Word, bool> _wordsWithGraphemeAtMiddle;
        private static Func<Word, bool> _wordsWithGraphemeAtEnd;
        #endregion

        #region CommonMethods
        /// <summary>
        /// Get the word in colored letters
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_alpha"></param>
        /// <returns></returns>
        public static string getColoredWord(this Word _word, float _alpha = 1f)
        {
            // Every grapheme gets its own color tag, so the result is a run of tagged single
            // graphemes with no separator. ColorUtility.ToHtmlStringRGBA returns hex digits
            // without a leading '#', which is why the prefix is appended first.
            StringBuilder builderGrapheme = new StringBuilder();
            foreach (string grapheme in _word.graphemes)
            {
                builderGrapheme.Append("<color=#");
                builderGrapheme.Append(ColorUtility.ToHtmlStringRGBA(LiteracyUtility.getGraphemeColor(grapheme, _alpha)));
                builderGrapheme.Append(">");

                // Case follows the "display_letter_uppercase" preference, which defaults to true
                // when unset. For the word "italy" a grapheme matching "i" is uppercased even when
                // the preference asks for lowercase, while its other graphemes follow the
                // preference.
                if (PlayerPrefsUtility.get("display_letter_uppercase", true) || (_word.value.isEqual("italy", false) && grapheme.isEqual("i", false)))
                {
                    builderGrapheme.Append(grapheme.ToUpper());
                }
                else
                {
                    builderGrapheme.Append(grapheme.ToLower());
                }
                builderGrapheme.Append("</color>");
            }
            return builderGrapheme.ToString();
        }

        /// <summary>
        /// A tag counts as a sight-word tag only when it splits on '.' into exactly four segments,
        /// the first matches the app name and the fourth contains "sw". For example
        /// "&lt;appName&gt;.a.b.sw" qualifies, while a three-segment tag or one with another app
        /// prefix does not. A word with no tags returns false.
        /// </summary>
        public static bool isSightWord(this Word _word)
        {
            bool result = false;
            string[] listSplit;
            foreach (string tag in _word.tags)
            {
                listSplit = tag.Split('.');
                if(listSplit.Length == 4 && listSplit[0].isEqual(GameManager.appName.ToString(), false) && listSplit[3].contains("sw", false))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public static string getColoredSightWord(this Word _word, float _alpha = 1f)
        {
            // The whole word goes inside a single color tag, unlike getColoredWord, which colors
            // each grapheme separately.
            StringBuilder builderGrapheme = new StringBuilder();
            builderGrapheme.Append("<color=#");
            builderGrapheme.Append(ColorUtility.ToHtmlStringRGBA(getSightWordColor(_word, _alpha)));
            builderGrapheme.Append(">");

            // The word "i" is always uppercased; every other word follows the
            // "display_letter_uppercase" preference, which defaults to true.
            if (PlayerPrefsUtility.get("display_letter_uppercase", true) || _word.value.isEqual("i", false))
            {
                builderGrapheme.Append(_word.value.ToUpper());
            }
            else
            {
                builderGrapheme.Append(_word.value.ToLower());
            }
            builderGrapheme.Append("</color>");

            return builderGrapheme.ToString();
        }

        /// <summary>
        /// Only the seven color words listed in the switch get a color, and only while
        /// "literacy_use_colored_sightwords" is on (default true); every other word, and every word
        /// while it is off, stays black.
        /// </summary>
        public static Color getSightWordColor(this Word _word, float _alpha = 1f)
        {
            Color result = Color.black;
            if (PlayerPrefsUtility.get("literacy_use_colored_sightwords", true))
            {
                // A C# string switch compares exactly, so "Red" or "RED" falls through to black.
                switch (_word.value)
                {
                    case "red":
                        result = ColorConst.GetLetterColor('A');
                        break;
                    case "blue":
                        result = ColorConst.GetLetterColor('C');
                        break;
                    case "yellow":
                        result = ColorConst.GetLetterColor('R');
                        break;
                    case "green":
                        result = ColorConst.GetLetterColor('Y');
                        break;
                    case "brown":
                        // Brown and purple are built from 0-255 channel values divided by 255,
                        // because Unity's Color takes floats in the 0-1 range.
                        result = new Color(161.0f / 255, 80.0f / 255, 8.0f / 255);
                        break;
                    case "pink":
                        result = ColorConst.GetLetterColor('Q');
                        break;
                    case "purple":
                        result = new Color(106.0f / 255, 47.0f / 255, 143.0f / 255);
                        break;
                }
            }
            // Alpha is overwritten after the switch, so it applies to the black fallback as well
            // as to the listed colors.
            result.a = _alpha;
            return result;
        }
        #endregion

        #region ExerciseAlgorithms
        /// <summary>
        /// Check if the word is unlocked in terms of grapheme/angraph progression
        /// </summary>
        /// <param name="_word"></param>
        /// <returns></returns>
        public static bool isUnlocked(this Word _word)
        {
            // A word is unlocked when one of its non-sight-word tags names a zone and sequence
            // pair that occurs inside one of the progression main tags.
            bool result = false;            
            IEnumerable<string> progressionMainTags = ProgressionManager.getProgressionMainTags();
            IEnumerable < string > listSplit;
            foreach (string tag in _word.tags)
            {
                // The tag is lowercased before splitting, so segment 0 is compared with the app
                // name in lowercase form.
                listSplit = tag.ToLower().Split('.');

                // Tags whose fourth segment contains "sw" are skipped, so a word that carries only
                // sight-word tags is never unlocked by this check.
                if (listSplit.Count() == 4 && listSplit.ElementAt(0).isEqual(GameManager.appName, false) && !listSplit.ElementAt(3).contains("sw", false))
                {
                    foreach (string progressionMainTag in progressionMainTags)
                    {
                        // Segments 1 and 2 are rejoined with '.' and searched for as a substring.
                        // For example, the tag "app.z1.s2.g" looks for "z1.s2" inside each main
                        // tag.
                        if (progressionMainTag.contains(listSplit.ElementAt(1) + "." + listSplit.ElementAt(2), false))
                        {
                            result = true;
                            break;
                        }
                    }
                }
                // The inner break leaves only the progression loop, so this second check is needed
                // to stop scanning the remaining tags.
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Check if the given grapheme is at least one grapheme of the word
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_grapheme"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool containsGrapheme(this Word _word, string _grapheme, GraphemePosition _position = GraphemePosition.None)
        {
            // First and Last read an element by index, so they throw on a word with no graphemes;
            // None searches the whole list.
            bool result = false;
            switch (_position) 
            {
                case GraphemePosition.First:
                    result = _word.graphemes.ElementAt(0).isEqual(_grapheme, false);
                    break;
                case GraphemePosition.Last:
                    result = _word.graphemes.ElementAt(_word.graphemes.Count() - 1).isEqual(_grapheme, false);
                    break;
                case GraphemePosition.Middle:
                    // Middle skips the first and last graphemes. With 4 graphemes it checks
                    // indexes 1 and 2, and with 2 or fewer graphemes the loop never runs, so the
                    // result is false.
                    for (int i = 1, j = _word.graphemes.Count() - 1; i < j; i++)
                    {
                        if (_word.graphemes.ElementAt(i).isEqual(_grapheme, false))
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
                default:
                    result = _word.graphemes.contains(_grapheme, false);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Check if one of the given graphemes are at least one grapheme of the word
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_graphemes"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool containsAtLeastOneGrapheme(this Word _word, IEnumerable<string> _graphemes, GraphemePosition _position = GraphemePosition.None)
        {
            // Any returns false for an empty set of graphemes and stops at the first one that
            // matches.
            return _graphemes.Any(g => _word.containsGrapheme(g, _position));
        }

        /// <summary>
        /// Check if the grapheme is in the word and its phoneme sound is the same as the grapheme phoneme sound
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_grapheme"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool matchGraphemeAndItsPhoneme(this Word _word, string _grapheme, GraphemePosition _position = GraphemePosition.None)
        {
            // The position decides a single index to inspect, and the match is then confirmed on
            // that one grapheme.
            bool result = false;
            int index;

            switch (_position)
            {
                case GraphemePosition.First:
                    // For First and Last the index is fixed, so the grapheme there is not yet
                    // known to equal _grapheme; the equality test below rejects a mismatch.
                    index = 0;
                    break;
                case GraphemePosition.Last:
                    index = _word.graphemes.Count() - 1;
                    break;
                case GraphemePosition.Middle:
                    // Middle starts searching at the second grapheme and passes Count - 2 as the
                    // length argument, so the first grapheme is never found here.
                    index = _word.graphemes.indexOfIgnoreCase(_grapheme, 1, _word.graphemes.Count() - 2);
                    break;
                default:
                    index = _word.graphemes.indexOfIgnoreCase(_grapheme);
                    break;
            }

            // A negative index, meaning not found, leaves the result false. This also covers Last
            // on a word with no graphemes, where the index is -1.
            if (index >= 0)
            {
                string graphemeFound = _word.graphemes.ElementAt(index);
                // Both conditions are needed: the grapheme at the index must equal _grapheme, and
                // LiteracyUtility must give the same phoneme sound for both strings.
                result = graphemeFound.isEqual(_grapheme, false) && LiteracyUtility.getPhonemeSoundOfGrapheme(_grapheme).isEqual(LiteracyUtility.getPhonemeSoundOfGrapheme(graphemeFound), false);
            }

            return result;
        }

        /// <summary>
        /// Check if at least one grapheme is in the word and its phoneme sound is the same as the grapheme phoneme sound
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_graphemes"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool matchAtLeastOneGraphemeAndItsPhoneme(this Word _word, IEnumerable<string> _graphemes, GraphemePosition _position = GraphemePosition.None)
        {
            // Any returns false for an empty set of graphemes and stops at the first grapheme that
            // matches.
            return _graphemes.Any(g => _word.matchGraphemeAndItsPhoneme(g, _position));
        }
        #endregion

        #region PhonemeAlgorithms

        /// <summary>
        /// Check if the word contains the given phoneme
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_phoneme"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool containsPhoneme(this Word _word, string _phoneme, GraphemePosition _position = GraphemePosition.None)
        {
            // Uses the same positional rules as containsGrapheme, applied to phonemeSounds instead
            // of graphemes. First and Last throw on an empty list, and Middle ignores both ends.
            bool result = false;
            switch (_position)
            {
                case GraphemePosition.First:
                    result = _word.phonemeSounds.ElementAt(0).isEqual(_phoneme, false);
                    break;
                case GraphemePosition.Last:
                    result = _word.phonemeSounds.ElementAt(_word.phonemeSounds.Count() - 1).isEqual(_phoneme, false);
                    break;
                case GraphemePosition.Middle:
                    for (int i = 1, j = _word.phonemeSounds.Count() - 1; i < j; i++)
                    {
                        if (_word.phonemeSounds.ElementAt(i).isEqual(_phoneme, false))
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
                default:
                    result = _word.phonemeSounds.contains(_phoneme, false);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Check if one of the given phonemes is in the word
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_phonemes"></param>
        /// <param name="_position">if = None, all the word is concerned. Otherwise only the beginning or the ending of the word.</param>
        /// <returns></returns>
        public static bool containsAtLeastOnePhoneme(this Word _word, IEnumerable<string> _phonemes, GraphemePosition _position = GraphemePosition.None)
        {
            // Any returns false for an empty set of phonemes.
            return _phonemes.Any(g => _word.containsPhoneme(g, _position));
        }
        #endregion

        #region TagsAlgorithms
        /// <summary>
        /// Check if the word contains the given tag
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_tag"></param>
        /// <returns></returns>
        public static bool containsTag(this Word _word, string _tag)
        {
            // The app name and a '.' are prefixed to the tag before searching. For example, "x.y"
            // is searched for as "<appName>.x.y", so callers pass tags without the app prefix.
            return _word.tags.contains(GameManager.appName.ToString()+ "." + _tag, false);
        }

        public static bool containsAllTags(this Word _word, IEnumerable<string> _tags)
        {
            // All returns true for an empty set of tags, so an empty requirement accepts every
            // word.
            return _tags.All(t => _word.containsTag(t));
        }

        public static bool containsAtLeastOneTag(this Word _word, IEnumerable<string> _tags)
        {
            // Any returns false for an empty set of tags, so an empty requirement rejects every
            // word.
            return _tags.Any(t => _word.containsTag(t));
        }
        #endregion

        #region IllustrationAlgorithms
        /// <summary>
        /// Get the illustration of the word
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_imgIndex"></param>
        /// <returns></returns>
        public static Sprite getIllustration(this Word _word, int _imgIndex = 0)
        {
            // Returns null, after logging a warning, when the index is beyond the image list or
            // loading fails.
            Sprite sprite = null;
            
            if (_word.images.Count() > _imgIndex)
            {
                // The 900x900 size is only the initial allocation; LoadImage resizes the texture
                // to the decoded image's own dimensions.
                Texture2D tex = new Texture2D(900, 900, TextureFormat.RGBA32, false);
                // The image is stored as a TextAsset, a raw byte file under Resources, and decoded
                // below rather than loaded as a texture asset.
                TextAsset asset = Resources.Load<TextAsset>("Images/Illustration/" + _word.images.ElementAt(_imgIndex));
                try
                {
                    // If the asset is missing, reading asset.bytes throws inside the try, so the
                    // catch destroys the texture and logs the exception.
                    tex.LoadImage(asset.bytes);
                    // Passing true as the second argument makes the texture no longer readable
                    // from script, which releases its CPU-side pixel copy once uploaded.
                    tex.Apply(false, true);
                    tex.wrapMode = TextureWrapMode.Clamp;
                    // The sprite covers the whole texture and its pivot is at the center (0.5,
                    // 0.5).
                    sprite = Sprite.Create(tex, Rect.MinMaxRect(0f, 0f, tex.width, tex.height), Vector2.one * 0.5f);
                }
                catch (System.Exception ex)
                {
                    UnityEngine.Object.Destroy(tex);
                    Debug.LogException(ex);
                }
            }

            // This warning also fires when _imgIndex is out of range, since the sprite is still
            // null then.
            if (sprite == null)
            {
                Debug.LogWarning("The word " + _word.value + " does not have the wanted image");
            }

            return sprite;
        }
        #endregion

        #region AudioClipAlgorithms
        /// <summary>
        /// Get the audioClip of the word
        /// </summary>
        /// <param name="_word"></param>
        /// <returns></returns>
        public static AudioClip getAudioClip(this Word _word)
        {
            // The clip path combines the activity language, the word's fileName and a language
            // suffix. For example, language "En" and fileName "cat" give
            // "Audio/Localized/En/Words/cat_En".
            string language = LocalizationManager.activityLanguage.ToString();
            StringBuilder builderAudioClipPath = new StringBuilder();
            builderAudioClipPath.Append("Audio/Localized/");
            builderAudioClipPath.Append(language);
            builderAudioClipPath.Append("/Words/");
            builderAudioClipPath.Append(_word.fileName);
            builderAudioClipPath.Append("_");
            builderAudioClipPath.Append(language);

            AudioClip clip = Resources.Load<AudioClip>(builderAudioClipPath.ToString());
            // Resources.Load returns null for an unknown path; the warning logs the path, and null
            // is still returned to the caller.
            if (clip == null)
            {
                Debug.LogWarning("path not valid " + builderAudioClipPath.ToString());
            }
            return clip;
        }
        #endregion

        #region OtherMethods
        /// <summary>
        /// Find words that are written with the same graphemes except one and whose graphemes have all already been learnt
        /// Words with the same graphemes in different positions are not kept
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_words"></param>
        /// <param name="_progression"></param>
        /// <returns></returns>
        public static IEnumerable<Word> muchTheSame(this Word _word, IEnumerable<Word> _words, Progression _progression)
        {
            if (_words == null)
                throw new ArgumentNullException("_words");

            // Collects every grapheme taught up to the current progression point, zone by zone,
            // sequence by sequence. Duplicates across sequences do no harm, because the list is
            // only searched.
            List<string> graphemesAlreadyLearnt = new List<string>();
            for (int z = 1; z <= _progression.indexZone; z++)
            {
                // Earlier zones contribute all their sequences, while the current zone contributes
                // only sequences 1 to indexSequence. For example, indexZone 2 and indexSequence 3
                // take every sequence of zone 1 plus sequences 1-3 of zone 2. An indexZone of 0
                // leaves the list empty, so no word matches.
                int numSeq = z == _progression.indexZone ? _progression.indexSequence : ZonesManager.getZone(z, false).sequences.Count;
                for (int s = 1; s <= numSeq; s++)
                {
                    graphemesAlreadyLearnt.AddRange(ZonesManager.getSequence(z, s, false).graphemes);
                }
            }

            List<Word> result = new List<Word>();
            int nbGraphemes = _word.graphemes.Count();
            int nbGraphemesWithSamePos, nbGraphemesAlreadyLearnt;
            foreach (Word wordToCheck in _words)
            {
                nbGraphemesWithSamePos = 0;
                nbGraphemesAlreadyLearnt = 0;
                // Candidates must have the same grapheme count, and a word with the same value as
                // _word is skipped.
                if (nbGraphemes == wordToCheck.graphemes.Count() && !_word.value.isEqual(wordToCheck.value, false))
                {
                    for (int i = 0; i < nbGraphemes; i++)
                    {
                        string grapheme = wordToCheck.graphemes.ElementAt(i);
                        if (_word.graphemes.ElementAt(i).isEqual(grapheme, false))
                        {
                            ++nbGraphemesWithSamePos;
                        }
                        // The learnt check runs on the candidate's graphemes, not on those of
                        // _word.
                        if (graphemesAlreadyLearnt.contains(grapheme, false))
                        {
                            ++nbGraphemesAlreadyLearnt;
                        }
                    }

                    // Example: "cat" (c,a,t) against "cot" (c,o,t) has 2 = 3 - 1 positional
                    // matches and is kept if c, o and t are all learnt. "tac" has only 1
                    // positional match, so a word using the same graphemes in a different order is
                    // dropped.
                    if (nbGraphemesWithSamePos == nbGraphemes - 1 && nbGraphemesAlreadyLearnt == nbGraphemes)
                    {
                        result.Add(wordToCheck);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Check if there are some words that are written with the same graphemes except one
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="_words"></param>
        /// <returns></returns>
        public static bool hasMuchTheSame(this Word _word, IEnumerable<Word> _words)
        {
            // Uses the overload without a Progression, so learnt graphemes are not checked here;
            // Any stops at the first near match.
            return _word.muchTheSame(_words).Any();
        }
        #endregion

        public static IEnumerable<Word> getWordsWithActivatedGraphemesAtFirstPosition(this IEnumerable<Word> _words)
        {
            // Where is deferred, so activation is read when the result is enumerated, not when
            // this is called. A word with no graphemes throws at graphemes[0].
            return _words.onlyAnimated().Where(w => LiteracyUtility.isGraphemeActivated(w.graphemes[0]));
        }

        public static IEnumerable<Word> getWordsWrittenWithOnlyActivatedGraphemes(this IEnumerable<Word> _words)
        {
            // Deferred as well; activation is checked at enumeration time, so a result enumerated
            // twice can differ if activation changes between passes.
            return _words.Where(isWordWrittenWithOnlyActivatedGraphemes);
        }

        public static IEnumerable<Word> getWordsWrittenWithAtLeastOneActivatedGrapheme(this IEnumerable<Word> _words)
        {
            // Deferred as well; a word with no graphemes is never included.
            return _words.Where(isWordWrittenWithAtLeastOneActivatedGrapheme);
        }

        /// <summary>
        /// The null check runs at call time, because this method returns a query and does not use
        /// yield.
        /// </summary>
        public static IEnumerable<Word> muchTheSame(this Word _word, IEnumerable<Word> _words)
        {
            if (_words == null)
                throw new ArgumentNullException("_words");

            int nbGraphemes = _word.graphemes.Count();
            // Keeps words with the same grapheme count and exactly one differing position, then
            // passes them to shuffle. The word itself has all positions matching, so it is
            // excluded without a value comparison.
            return _words
                .Where(w => w.graphemes.Count == nbGraphemes)
                .Where(w => w.getNumberOfSameGraphemes(_word) == nbGraphemes - 1)
                .shuffle();
        }

        /// <summary>
        /// Counts positions where both words hold the same grapheme; positions past the end of
        /// _wordToCompare are not counted. For example, "ship" (sh,i,p) against "shop" (sh,o,p)
        /// gives 2.
        /// </summary>
        static int getNumberOfSameGraphemes(this Word _word, Word _wordToCompare)
        {
            int result = 0;
            for (int i = 0; i < _word.graphemes.Count; i++)
            {
                if (i < _wordToCompare.graphemes.Count && _word.graphemes.ElementAt(i).isEqual(_wordToCompare.graphemes.ElementAt(i), false))
                {
                    ++result;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false at the first grapheme that is not activated; a word with no graphemes
        /// returns true.
        /// </summary>
        public static bool isWordWrittenWithOnlyActivatedGraphemes(this Word _word)
        {
            foreach (string grapheme in _word.graphemes)
            {
                if (!LiteracyUtility.isGraphemeActivated(grapheme))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first activated grapheme; a word with no graphemes returns false.
        /// </summary>
        public static bool isWordWrittenWithAtLeastOneActivatedGrapheme(this Word _word)
        {
            foreach (string grapheme in _word.graphemes)
            {
                if (LiteracyUtility.isGraphemeActivated(grapheme))
                    return true;
            }
            return false;
        }

    }
}

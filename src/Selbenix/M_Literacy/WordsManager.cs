/*
 * Holds the word list for one language, read from a JSON text asset in Resources, and reloads it
 * whenever the language it follows changes. A single MonoBehaviour instance, kept across scene
 * loads, chooses in Awake whether to follow the main or the activity language, subscribes
 * loadWords to that change event and does the first load. The words then live in a static property
 * that the static queries read. Those queries pick the words tagged for the running app and
 * compare them with the audio clips in Resources, listing clips that are missing and clips that no
 * word uses. Each query dispatches on the app name and returns null for any app it has no case
 * for.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Selbenix.M_Localization;
using Selbenix.Utils;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy
{
    /// <summary>
    /// This script is intented to manage words from basic raw words
    /// </summary>
    public class WordsManager : MonoBehaviour
    {
        #region private & protected variables

        /// <summary>
        /// Set by the first instance to run Awake; later copies destroy themselves.
        /// </summary>
        private static WordsManager instance;

        [SerializeField]
        private LocalizationManagerType _localizationType;

        #endregion

        #region public variables 

        /// <summary>
        /// Static so the queries work without the instance. It stays null until a load succeeds,
        /// and a failed reload keeps the previous list.
        /// </summary>
        public static IEnumerable<Word> words { get; private set; }

        /// <summary>
        /// Copied from the serialized field in Awake so the static loadWords knows which language
        /// to read.
        /// </summary>
        private static LocalizationManagerType localizationType { get; set; }

        #endregion
        #region Unity Methods

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Kept across scene loads so the event subscription made below stays active.
                DontDestroyOnLoad(gameObject);

                localizationType = _localizationType;

                // Any value other than activityLanguage follows the main language.
                switch (localizationType)
                {
                    case LocalizationManagerType.mainLanguage:
                    default:
                        LocalizationManager.onMainLanguageChanged += loadWords;
                        break;
                    case LocalizationManagerType.activityLanguage:
                        LocalizationManager.onActivityLanguageChanged += loadWords;
                        break;
                }

                // Loads immediately rather than waiting for the next change event.
                loadWords();
            }
            else
            {
                // The duplicate's OnDestroy returns early because it is not the instance, so the
                // kept instance's subscription stays in place.
                Destroy(gameObject);
                return;
            }
        }
        #endregion

        #region static METHODS
        public static void loadWords()
        {
            LanguageCode language = LocalizationManager.GetLanguageCodeFromType(localizationType);

            // For a language code X the asset is Words/X/words_X, loaded as a TextAsset by path
            // without extension.
            string path = $"Words/{language}/words_{language}";
            TextAsset wordsJsonFile = Resources.Load<TextAsset>(path);
            if (wordsJsonFile != null)
            {
                // Parsed with JsonUtility, so the file must match the serialized fields of
                // WordCollection.
                WordCollection wordsFile = JsonUtility.FromJson<WordCollection>(wordsJsonFile.text);
                words = wordsFile.words;
            }
            else
            {
                // words keeps its earlier value, which is null if no load has succeeded yet.
                Debug.LogError("Cannot find the 'words' file in Resources" + path);
            }
        }

        public static IEnumerable<Word> getWordsUseInCurrentApp()
        {
            // Only one app name has a case; any other returns null.
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX: return getWordsUseInLORRENIX();
            }

            return null;
        }

        private static IEnumerable<Word> getWordsUseInLORRENIX()
        {
            List<Word> wordsFinal = new List<Word>();

            // A word is kept when one of its tags contains the app name in lower case and either
            // the word has images or that same tag contains "sw" or "bs". A word without images
            // whose matching tags contain neither substring is left out.
            words.forEach(word =>
            {
                word.tags.forEach(tag =>
                {
                    if (tag.Contains(GameManager.appName.ToString().ToLower()))
                    {
                        if (word.images.Count() > 0)
                        {
                            wordsFinal.Add(word);
                        }
                        else if (tag.Contains("sw") || tag.Contains("bs"))
                        {
                            wordsFinal.Add(word);
                        }
                    }
                });
            });

            // A word with several matching tags is added once per tag, and Distinct collapses the
            // repeats.
            return wordsFinal.Distinct();
        }

        /// <summary>
        /// Return the list of word where :
        /// - No word audio clip 
        /// - No phonem audio clip
        /// </summary>
        /// <returns>The words audio clip.</returns>
        public static IEnumerable<string> getMissingWordsAudioClip()
        {
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX: return getMissingWordsAudioClipLORRENIX();
            }
            return null;
        }

        private static IEnumerable<string> getMissingWordsAudioClipLORRENIX()
        {
            List<string> assetsMissing = new List<string>();

            // Words are walked in value order. Entries are named after the word value or sound,
            // plus "_" and the activity language, whichever language this manager follows.
            getWordsUseInCurrentApp().OrderBy(w => w.value).forEach(word =>
            {
                if (word.getAudioClip() == null)
                {
                    assetsMissing.Add(word.value + "_" + LocalizationManager.activityLanguage.ToString());
                }

                word.phonemeSounds.forEach(ph =>
                {
                    // Empty phoneme sounds and the literal "no sound" are skipped, so they never
                    // count as missing.
                    if (LiteracyUtility.getPhonemeAudioClip(ph) == null && !ph.isEqual(string.Empty) && !ph.isEqual("no sound"))
                    {
                        assetsMissing.Add(ph + "_" + LocalizationManager.activityLanguage.ToString());
                    }
                });
            });

            // Also checks every value of AvailableGraphemes for a phoneme sound, whether or not
            // any word uses it.
            IEnumerable<string> allGraphemes = EnumExtension.GetValues<AvailableGraphemes>().Select(gr => gr.ToString());
            foreach (string str in allGraphemes)
            {
                if (LiteracyUtility.getPhonemeSoundOfGrapheme(str) == null)
                {
                    assetsMissing.Add(str + "_" + LocalizationManager.activityLanguage.ToString());
                }
            }

            // The combined list is sorted alphabetically, so word, phoneme and grapheme entries
            // are interleaved. A name appears more than once when several words share the same
            // missing sound.
            return assetsMissing.OrderBy(str => str);
        }

        /// <summary>
        /// Returns the list of unused audioclip files in the resources folders
        /// </summary>
        /// <returns>The unused words audio clip.</returns>
        public static IEnumerable<string> getUnusedWordsAudioClip()
        {
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX: return getUnusedWordsAudioClipLORRENIX();
            }

            return null;
        }

        private static IEnumerable<string> getUnusedWordsAudioClipLORRENIX()
        {
            #region WORDS
            // Runs two passes: clips under the Words folder are matched against word file names,
            // then clips under LetterSounds against phoneme sounds. The names of clips matching
            // nothing are returned, word clips first, each group in the order Resources.LoadAll
            // gives them.
            List<Word> allLorrenixWords = getWordsUseInCurrentApp().OrderBy(w => w.value).ToList();

            AudioClip[] audioClipResources = Resources.LoadAll<AudioClip>("Audio/Localized/" + LocalizationManager.activityLanguage + "/Words");

            List<string> allResultAudioClips = new List<string>();

            bool isFound = false;

            foreach (AudioClip audioClip in audioClipResources)
            {
                isFound = false;

                // A clip counts as used when its name matches fileName + "_" + activity language
                // for some word. The loop keeps scanning after a match, which does not change the
                // result.
                foreach (Word word in allLorrenixWords)
                {
                    if (audioClip.name.isEqual(word.fileName + "_" + LocalizationManager.activityLanguage))
                    {
                        isFound = true;
                    }
                }

                if (!isFound)
                {
                    allResultAudioClips.Add(audioClip.name);
                }
            }
            #endregion

            #region PHONEMES
            // Phoneme sounds come from the app's words kept by onlyAnimated plus every value of
            // graphemesPhonemesEquivalent, so a letter sound used by either counts as used.
            List<string> allPhonemeSounds = getWordsUseInCurrentApp().onlyAnimated().SelectMany(w => w.phonemeSounds).OrderBy(gr => gr).ToList();
            LiteracyUtility.graphemesPhonemesEquivalent.forEach(keyPair => { allPhonemeSounds.Add(keyPair.Value); });

            IEnumerable<string> distinctPhonemeSounds = allPhonemeSounds.Distinct();
            #endregion

            #region SIMPLE_LETTER_SOUND
            audioClipResources = Resources.LoadAll<AudioClip>("Audio/Localized/" + LocalizationManager.activityLanguage + "/LetterSounds");

            foreach (AudioClip audioClip in audioClipResources)
            {
                isFound = false;

                foreach (string phonemeSound in distinctPhonemeSounds.Distinct())
                {
                    // A letter-sound clip is matched by the name sound + "-son_" + activity
                    // language, and the first match ends the search.
                    if (audioClip.name.isEqual(phonemeSound + "-son_" + LocalizationManager.activityLanguage))
                    {
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    allResultAudioClips.Add(audioClip.name);
                }
            }
            #endregion

            return allResultAudioClips;
        }

        #endregion


        #region UNTESTED PUBLIC METHODS


        /// <summary>
        /// Only the kept instance unsubscribes, from the same event Awake chose, since
        /// localizationType still holds the value it set.
        /// </summary>
        private void OnDestroy()
        {
            if (instance != this)
            {
                return;
            }
            switch (localizationType)
            {
                case LocalizationManagerType.mainLanguage:
                default:
                    LocalizationManager.onMainLanguageChanged -= loadWords;
                    break;
                case LocalizationManagerType.activityLanguage:
                    LocalizationManager.onActivityLanguageChanged -= loadWords;
                    break;
            }
        }

        public static List<Word> getAllWords()
        {
            return null;
        }

        public static IEnumerable<Word> getAllVocabularyWords()
        {
            return null;
        }

        public static List<Word> getIllustratedWordsByTag(string _tag)
        {
            return null;
        }

        public static List<Word> getActivityWords(List<Word> _words, List<Rule> _rules, bool _takeOnlyIllustratedWords = true)
        {
            return null;
        }

        public static List<Word> getWordsByTag(string _tag)
        {
            return null;
        }

        public static List<Word> getIllustratedWords(bool _getOnlyUnlockedWord = false)
        {
            return null;
        }

        public static List<Word> getWordsWithGraphemeAtPosition(List<Word> _wordsToLookAt, string _graphemeWanted, int _indexOfGrapheme)
        {
            return null;
        }

        public static List<Word> getWordsWithGrapheme(List<Word> _wordsToLookAt, string _graphemeWanted)
        {
            return null;
        }

        public static string getWordInNorvovelColor(Word _word)
        {
            return null;
        }

        public static string getWordInRalsavioColor(Word _word, float _alphaDesired = 1f)
        {
            return null;
        }

        public static string getGraphemeInRalsavioColor(string _grapheme, float _alphaDesired = 1f)
        {
            return null;
        }


        public static Color getSightWordColor(Word _word)
        {
            return Color.black;
        }


        public static bool isSightWord(Word _word)
        {
            return false;
        }


        public static bool isWordUnlocked(Word _word)
        {
            return false;
        }


        public static List<Word> getRandomWordsInList(List<Word> _words, int _numberOfWordsToPick)
        {
            return null;
        }


        public static void resetWordsNbTimeSeen()
        {
        }

        public static bool containsTag(Word _word, string _tag)
        {
            return false;
        }

        private static List<Word> getWordWithSpecificTag(List<Word> _words, string _tag)
        {
            return null;
        }

        private static List<Word> getWordInSpecificVocabulary(List<Word> _words, string _vocabularyCode)
        {
            return null;
        }
        private static List<Word> getWordSeenOnLastVocabulary(List<Word> _words)
        {
            return null;
        }

        public static List<Word> getSimilarWords(Word _wordReference, int _numberOfWordsDesired = 6)
        {
            return null;
        }


        public static Sprite getIlluSprite(string _nameOfImage, bool _bigSize)
        {
            return null;
        }

        public static AudioClip getWordSoundClip(string _nameOfSound, bool _isStreamingAudio = false)
        {
            return null;
        }

        public static AudioClip getPhonemeSoundClip(string _nameOfPhonemeSound, bool _isStreamingAudio = false)
        {
            return null;

        }

        public static AudioClip getPhonemeFunnySoundClip(string _nameOfGrapheme, bool _isStreamingAudio = false)
        {
            return null;
        }



        private static List<Word> getWordsWithOneGraphemeAtPosition(List<Word> _words, List<string> _graphemes, int _index)
        {
            return null;
        }

        private static List<Word> getWordsWithConcatOneGrapheme(List<Word> _words, List<string> _tags, List<string> _graphemes)
        {
            return null;
        }

        private static List<Word> getWordsWithConcatOneGraphemeAtPosition(List<Word> _words, List<string> _tags, List<string> _graphemes, int _index)
        {
            return null;
        }

        private static List<Word> getWordContainingOnlyTheFollowingLetters(List<Word> _words, List<string> _graphemes)
        {
            return null;
        }

        public static string getPhonemeSoundFromGrapheme(string _grapheme)
        {
            return null;
        }

        #endregion
    }
}

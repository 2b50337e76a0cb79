/*
 * Filters, samples and compares word lists for lessons. filterByRules is the entry point. It
 * copies the input once and runs the filter named by each Rule against that same copy. It joins
 * the matches as a union, so adding a rule can only widen the result, and Distinct then drops
 * repeats. The single filters can also be chained directly, and each throws ArgumentNullException
 * on a null argument before doing any work. randomize is the one method with a side effect: it
 * increments nbTimeSeen on the words it returns, which biases later calls toward less-seen words.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix.M_Literacy
{
    public static class WordsExtension
    {
        public static IEnumerable<Word> filterByRules(this IEnumerable<Word> _words, IEnumerable<Rule> _rules)
        {
            if( _words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if( _rules == null )
            {
                throw new ArgumentNullException("_rules");
            }

            // The input is copied once, so every rule runs over the same full list and not over
            // the output of earlier rules; a single-pass source is also read only once.
            var words = _words.ToList();
            var result = new List<Word>();
            // With no rules every word passes; with rules, a word passes if any one rule accepts
            // it. Example: rules ContainsAtLeastOneTag [x] and NbLettersMax 3 return the words
            // tagged x plus every word of at most three letters.
            if( _rules.Any() )
            {
                foreach (var item in _rules)
                {
                    // Enum.Parse throws ArgumentException when the rule name matches no RuleName;
                    // a name that parses but has no case below adds nothing.
                    switch ((RuleName)Enum.Parse(typeof(RuleName), item.name))
                    {
                        case RuleName.ContainsAtLeastOneGrapheme:
                            result.AddRange(containAtLeastOneGrapheme(words,
                                                                      item.graphemes,
                                                                      item.positions));
                            break;
                        case RuleName.ContainsAtLeastOneTagAndOneGrapheme:
                            result.AddRange(containAtLeastOneTagAndOneGrapheme(words,
                                                                               item.tagsToLookAt,
                                                                               item.graphemes,
                                                                               item.positions));
                            break;
                        case RuleName.ContainsOnlyTheseGraphemes:
                            result.AddRange(containOnlyTheseGraphemes(words,
                                                                      item.graphemes));
                            break;
                        case RuleName.ContainsAtLeastOneTag:
                            result.AddRange(containAtLeastOneTag(words,
                                                                 item.tagsToLookAt));
                            break;
                        case RuleName.ContainsAllTags:
                            result.AddRange(containAllTags(words,
                                                           item.tagsToLookAt));
                            break;
                        // Once any rule is AllWords, the union is the whole list whatever the
                        // other rules say.
                        case RuleName.AllWords: //return all the words init
                            result.AddRange(words);
                            break;
                        case RuleName.ContainsNbGraphemes:
                            result.AddRange(containsNbGraphemes(words,
                                                                item.nbGraphemes));
                            break;
                        // NbLettersMax reuses the rule's nbGraphemes field as its letter limit.
                        case RuleName.NbLettersMax:
                            result.AddRange(
                                containsNbLettersMax(words, item.nbGraphemes));
                            break;
                    }
                }
            }
            else
            {
                result.AddRange(words);
            }

            // Overlapping rules, and one rule matching at several positions, add the same Word
            // instance more than once; Distinct keeps the first occurrence, so order follows the
            // first rule that matched.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Counts letters, not graphemes: each grapheme string adds its character count. Example:
        /// graphemes [ch, a, t] give 2 + 1 + 1 = 4, so the word fails a limit of 3 and passes a
        /// limit of 4. A word with no graphemes counts 0 and passes any non-negative limit.
        /// </summary>
        public static IEnumerable<Word> containsNbLettersMax(
            this IEnumerable<Word> _words, int _nbLettersMax)
        {
            if( _words == null)
            {
                throw new ArgumentNullException("_words");
            }

            var result = new List<Word>();
            foreach (var word in _words)
            {
                int count = 0;
                foreach (var grapheme in word.graphemes)
                {
                    count += grapheme.Count();
                }

                if( count <= _nbLettersMax )
                {
                    result.Add(word);
                }
            }

            return result;

        }
        /// <summary>
        /// None means the grapheme may sit anywhere. Otherwise each flag set in _positions runs its
        /// own pass over the list and appends its matches, so results are grouped First, Middle,
        /// Last. A word that matches at both First and Last is returned twice; only filterByRules
        /// removes such repeats.
        /// </summary>
        public static IEnumerable<Word> containAtLeastOneGrapheme(
            this IEnumerable<Word> _words,
            IEnumerable<string> _graphemes,
            GraphemePositions _positions = GraphemePositions.None)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if ( _graphemes == null )
            {
                throw new ArgumentNullException("_graphemes");
            }

            var tempWords = _words.ToList();
            var resultList = new List<Word>();
            if (_positions == GraphemePositions.None)
            {
                resultList.AddRange(tempWords.Where(w => w.containsAtLeastOneGrapheme(_graphemes, GraphemePosition.None)));
            }
            else
            {
                if (_positions.hasFlag(GraphemePositions.First))
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOneGrapheme(
                                                                _graphemes,
                                                                GraphemePosition.First)));
                }
                if( _positions.hasFlag(GraphemePositions.Middle) )
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOneGrapheme(
                                                            _graphemes,
                                                            GraphemePosition.Middle)));
                }
                if (_positions.hasFlag(GraphemePositions.Last))
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOneGrapheme(
                                                            _graphemes,
                                                            GraphemePosition.Last)));
                }

            }
            return resultList;
        }
        /// <summary>
        /// Same position handling as containAtLeastOneGrapheme, but each test goes to
        /// Word.containsAtLeastOnePhoneme; positions still use GraphemePositions, and repeats
        /// across positions are kept.
        /// </summary>
        public static IEnumerable<Word> containAtLeastOnePhoneme(
            this IEnumerable<Word>   _words,
            IEnumerable<string> _phonemes,
            GraphemePositions _positions = GraphemePositions.None)
        {
            if(_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if(_phonemes == null)
            {
                throw new ArgumentNullException("_phonemes");
            }

            List<Word> tempWords = _words.ToList();
            List<Word> resultList = new List<Word>();
            if (_positions == GraphemePositions.None)
            {
                resultList.AddRange(tempWords.Where(w => w.containsAtLeastOnePhoneme(
                                                            _phonemes,
                                                            GraphemePosition.None)));
            }
            else
            {
                if (_positions.hasFlag(GraphemePositions.First))
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOnePhoneme(
                                                                _phonemes,
                                                                GraphemePosition.First)));
                }
                if( _positions.hasFlag(GraphemePositions.Middle))
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOnePhoneme(
                                                         _phonemes,
                                                         GraphemePosition.Middle)));
                }
                if (_positions.hasFlag(GraphemePositions.Last))
                {
                    resultList.AddRange(tempWords.Where(w => w.containsAtLeastOnePhoneme(
                                                        _phonemes,
                                                        GraphemePosition.Last)));
                }
            }

            return resultList;
        }
        /// <summary>
        /// Same pass-per-position scheme, with each test delegated to
        /// Word.matchAtLeastOneGraphemeAndItsPhoneme; duplicates across positions are not removed
        /// here.
        /// </summary>
        public static IEnumerable<Word> matchAtLeastOneGraphemeAndItsPhoneme(
            this IEnumerable<Word> _words,
            IEnumerable<string> _graphemes,
            GraphemePositions _positions = GraphemePositions.None)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if (_graphemes == null)
            {
                throw new ArgumentNullException("_graphemes");
            }

            List<Word> tempWords = _words.ToList();
            List<Word> resultList = new List<Word>();
            if (_positions == GraphemePositions.None)
            {
                resultList.AddRange(tempWords.Where(w => w.matchAtLeastOneGraphemeAndItsPhoneme(
                                                            _graphemes,
                                                            GraphemePosition.None)));
            }
            else
            {
                if (_positions.hasFlag(GraphemePositions.First))
                {
                    resultList.AddRange(tempWords.Where(w => w.matchAtLeastOneGraphemeAndItsPhoneme(
                                                                _graphemes,
                                                                GraphemePosition.First)));
                }
                if (_positions.hasFlag(GraphemePositions.Middle))
                {
                    resultList.AddRange(tempWords.Where(w => w.matchAtLeastOneGraphemeAndItsPhoneme(
                                                         _graphemes,
                                                         GraphemePosition.Middle)));
                }
                if (_positions.hasFlag(GraphemePositions.Last))
                {
                    resultList.AddRange(tempWords.Where(w => w.matchAtLeastOneGraphemeAndItsPhoneme(
                                                        _graphemes,
                                                        GraphemePosition.Last)));
                }
            }

            return resultList;


        }

        /// <summary>
        /// Returns up to _nbWordsToPick words, preferring the least-seen ones, and marks them as
        /// seen. Any value below 0, or one at least the list size, means all words.
        /// </summary>
        public static IEnumerable<Word> randomize(this IEnumerable<Word> _words, int _nbWordsToPick = -1)
        {
            if( _words == null)
            {
                throw new ArgumentNullException("_words");
            }

            var words = _words.ToList();
            int nbWordsToPick = words.Count;
            if (_nbWordsToPick > -1 && _nbWordsToPick < nbWordsToPick)
            {
                nbWordsToPick = _nbWordsToPick;
            }
            // Shuffling before the stable OrderBy makes ties random. Example: with nbTimeSeen [0,
            // 0, 1, 2, 2] and 2 to pick, the two unseen words come back in random order. The
            // result stays sorted by nbTimeSeen ascending, so it is shuffled only within equal
            // counts.
            var result = words.shuffle().OrderBy(w => w.nbTimeSeen).Take(nbWordsToPick).ToList();
            // Increments the counter on the shared Word objects, so the next call on the same
            // words leans toward those not picked now. A Word that occurs twice in the input is
            // incremented once per occurrence.
            foreach( var word in words)
            {
                if( result.Contains(word) )
                {
                    word.nbTimeSeen += 1;
                }
            }

            return result;
        }

        public static IEnumerable<Word> containsNbGraphemes(
            this IEnumerable<Word> _words,  int _numberOfGraphemes)
        {
            if ( _words == null)
            {
                throw new ArgumentNullException("_words");
            }

            // Returned lazily: the test runs when the caller enumerates, using the graphemes as
            // they are at that moment. It compares the grapheme count, not letters as
            // containsNbLettersMax does.
            return _words.Where(w => w.graphemes.Count() == _numberOfGraphemes);
        }
        public static IEnumerable<Word> containAllTags(this IEnumerable<Word> _words, IEnumerable<string> _tags)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if (_tags == null )
            {
                throw new ArgumentNullException("_tags");
            }

            return _words.Where(w => w.containsAllTags(_tags)).ToList();
        }

        public static IEnumerable<Word> containAtLeastOneTag(this IEnumerable<Word> _words, IEnumerable<string> _tags )
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if(_tags == null)
            {
                throw new ArgumentNullException("_tags");
            }

            return _words.Where(w => w.containsAtLeastOneTag(_tags)).ToList();
        }

        /// <summary>
        /// Filters by tag first, then by grapheme and position on the survivors. _tags is not
        /// checked here, but containAtLeastOneTag throws ArgumentNullException for it.
        /// </summary>
        public static IEnumerable<Word> containAtLeastOneTagAndOneGrapheme(
            this IEnumerable<Word> _words,
            IEnumerable<string> _tags,
            IEnumerable<string> _graphemes, GraphemePositions _positions = GraphemePositions.None)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if (_graphemes == null)
            {
                throw new ArgumentNullException("_graphemes");
            }

            var tempWords = _words.ToList();
            return containAtLeastOneGrapheme(containAtLeastOneTag(tempWords, _tags),_graphemes, _positions);
        }

        /// <summary>
        /// Keeps a word only when every one of its graphemes equals some allowed grapheme. Example:
        /// with allowed [a, t, s], [s, a, t] counts 3 of 3 and is kept, while [ch, a, t] counts 2
        /// of 3 and is dropped. A word with no graphemes counts 0 of 0 and is kept.
        /// </summary>
        public static IEnumerable<Word> containOnlyTheseGraphemes(
           this IEnumerable<Word> _words, IEnumerable<string> _graphemes)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if (_graphemes == null)
            {
                throw new ArgumentNullException("_graphemes");
            }

            var tempWords = _words.ToList();
            var result = new List<Word>();
            int count;

            foreach (var word in tempWords)
            {
                count = 0;
                foreach (var grapheme in word.graphemes)
                {
                    foreach (var g in _graphemes)
                    {
                        if (grapheme.isEqual(g, false))
                        {
                            count += 1;
                            // The break stops one grapheme being counted twice when _graphemes
                            // holds duplicates. Without it, word [a, x] with allowed [a, a] would
                            // count 2 of 2 and pass.
                            break;
                        }

                    }
                }
                if (word.graphemes.Count() == count)
                {
                    result.Add(word);
                }
            }

            return result;
        }

        public static IEnumerable<Word> onlyVocabulary(this IEnumerable<Word> _words)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }

            // A vocabulary tag has exactly four dot-separated parts, the first equal to
            // GameManager.appName and the fourth containing v; one such tag is enough.
            return _words.Where(w => w.tags.Any(t => t.Split('.').Length == 4 &&
                                                t.Split('.')[0].isEqual(GameManager.appName,false) &&
                                                t.Split('.')[3].contains("v", false))).ToList();
        }
        /// <summary>
        /// Keeps words with at least one image entry.
        /// </summary>
        public static IEnumerable<Word> onlyIllustrated (this IEnumerable<Word> _words)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }

            return _words.Where(w => w.images.Any()).ToList();
        }
        /// <summary>
        /// Needs more than one image, so a word with a single image is not counted as animated.
        /// </summary>
        public static IEnumerable<Word> onlyAnimated(this IEnumerable<Word> _words)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }

            return _words.Where(w => w.images.Count() > 1).ToList();
        }
        public static IEnumerable<Word> onlyUnlocked(this IEnumerable<Word> _words)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }

            return _words.Where(WordExtension.isUnlocked).ToList();
        }

        public static IEnumerable<Word> removeSightWords(this IEnumerable<Word> _words)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }

            // Keeps a word when at least one of its tags is a four-part app tag whose fourth part
            // lacks sw. A word with no tag in that format is dropped too, and a word with one sw
            // tag and one other app tag is kept.
            return _words.Where(w => w.tags.Any(t=> {
                var strSplitted = t.Split('.');
                return strSplitted.Length == 4 &&
                strSplitted[0].isEqual(GameManager.appName, false) &&
                !strSplitted[3].contains("sw", false);
            })).ToList();
        }

        public static bool hasMuchTheSame(this IEnumerable<Word> _words, IEnumerable<Word> _wordsToCompare)
        {
            if (_words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if (_wordsToCompare == null)
            {
                throw new ArgumentNullException("_wordsToCompare");
            }

            // True when any word in _words has a non-empty match list, and false for an empty
            // _words. The whole dictionary is built first, so a repeated word throws here as well.
            return muchTheSame(_words, _wordsToCompare).Select(dic => dic.Value.Any()).Any(b => b);
        }

        public static Dictionary<Word, IEnumerable<Word>> muchTheSame(
            this IEnumerable<Word> _words,
            IEnumerable<Word> _wordsToCompare)
        {
            if ( _words == null)
            {
                throw new ArgumentNullException("_words");
            }
            else if(_wordsToCompare == null)
            {
                throw new ArgumentNullException("_wordsToCompare");
            }

            var dict = new Dictionary<Word, IEnumerable<Word>>();
            // Dictionary.Add throws ArgumentException if _words holds the same word twice under
            // Word's equality. Each value is whatever Word.muchTheSame returns for that word.
            _words.forEach(word =>
            {
                dict.Add(word, word.muchTheSame(_wordsToCompare));
            });
            
            return dict;
        }
    }
}

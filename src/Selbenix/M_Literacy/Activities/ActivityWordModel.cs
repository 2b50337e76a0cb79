/*
 * Chooses words to find for a word activity and tracks which are found. Words allowed by the rules
 * and animated are grouped by the activity's graphemes, and a word is kept in only the first group
 * that claims it. Groups are then taken in round-robin order until nbWordsMax elements exist. Each
 * element records its word, a grapheme and a phoneme sound taken from one position in that word.
 * wordToFind is drawn at random among unfound elements after init and after each update, and
 * loopModel rebuilds the whole set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selbenix.Framework;

namespace Selbenix.M_Literacy.Activities
{
    public class ActivityWordModel : ActivityModel
    {
        /// <summary>
        /// Words with more graphemes than this are dropped from a group's candidates.
        /// </summary>
        protected const int MAX_GRAPHEME_COUNT = 4;

        public IEnumerable<string> graphemes { get; protected set; }

        public GraphemePositions positions { get; protected set; }

        public ElementToFind wordToFind { get; protected set; }

        /// <summary>
        /// The setter is public, so a caller can store the element it treats as found.
        /// </summary>
        public ElementToFind foundWord { get; set; }

        public IEnumerable<ElementToFind> wordsToFind { get; protected set; }

        //--------------------------------------------------------------------------
        protected int nbWordsMax { get; set; }

        protected Activity activity;

        //--------------------------------------------------------------------------
        protected override void hookInitModel(Activity _activity)
        {
            graphemes = _activity.graphemes;
            positions = _activity.graphemePositions;
            activity = _activity;

            // A value of zero or less counts as unset and is replaced by
            // ActivityExtension.nbWordsMax.
            nbWordsMax = _activity.nbWordsMax <= 0 ? ActivityExtension.nbWordsMax(_activity) : _activity.nbWordsMax;

            setWordsToFind();
            changeWordToFind();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A given word could have a given grapheme with phoneme [o], and also a given grapheme with phoneme [ouh]. 
        /// But we have to show only one of the phoneme and its corresponding grapheme in the activity, not the both.
        /// </summary>
        private static IDictionary<string, List<Word>> findWordsByGrapheme(IEnumerable<Rule> _rules, IEnumerable<string> _graphemes, GraphemePositions _positions)
        {
            // A HashSet lets each word be removed once a grapheme has claimed it, so later
            // graphemes in _graphemes cannot reuse it.
            var words = new HashSet<Word>(WordsManager.words.filterByRules(_rules).onlyAnimated());
            var wordsByGrapheme = new Dictionary<string, List<Word>>();
			
            foreach (var grapheme in _graphemes)
            {
                var wordsForGrapheme = words.containAtLeastOneGrapheme(new[] { grapheme }, _positions).randomize();
                
				if (wordsForGrapheme.Any())
                {
                    // The MAX_GRAPHEME_COUNT filter runs after the Any check, so a key can hold an
                    // empty list. The removal loop below still removes every matched word,
                    // including filtered ones.
                    wordsByGrapheme.Add(grapheme, wordsForGrapheme.Where(w => w.graphemes.Count() <= MAX_GRAPHEME_COUNT).ToList());
                    foreach (var word in wordsForGrapheme)
                    {
                        words.Remove(word);
                    }
                }
            }

            return wordsByGrapheme;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A given word could have a given grapheme with phoneme [o], and also a given grapheme with phoneme [ouh]. 
        /// But we have to show only one of the phoneme and its corresponding grapheme in the activity, not the both.
        /// </summary>
        protected virtual void setWordsToFind()
        {
            var wordsByGrapheme = findWordsByGrapheme(activity.rules, graphemes, positions);

            // When no word is found with the given positions, search words
            // without position constraints.
            #region

            if (!wordsByGrapheme.Any())
			{
                // The retry without positions happens only when no grapheme matched at all, not
                // per grapheme.
                wordsByGrapheme = findWordsByGrapheme(activity.rules, graphemes, GraphemePositions.None);
			}

            #endregion
            
            var elementsToFind = new List<ElementToFind>();

            var keys = wordsByGrapheme.Keys.shuffle().ToList();
            var keysCount = keys.Count();

            int i = 0;

            // Takes keys in round robin. For example, with keys [a, b], a holding two words, b
            // holding one and nbWordsMax 3, it yields a1, b1, a2. It stops early when every list
            // runs dry.
            while (elementsToFind.Count < nbWordsMax && keysCount > 0)
            {
                var key = keys.ElementAt(i % keysCount);
				
                if (wordsByGrapheme[key].Any())
                {
                    // Lists were randomized at build time, so the first word is a random pick, and
                    // it is removed below so it is not chosen again.
                    var word = wordsByGrapheme[key].ElementAt(0);
                    int graphemesCount = word.graphemes.Count();

                    var randomPositions = new List<int>();

                    // Candidate positions inside the word follow the position flags. With 5
                    // graphemes and First|Last, the candidates are 0 and 4, and one of them is
                    // picked at random.
                    if (positions == GraphemePositions.None)
                        randomPositions.Add(word.graphemes.indexOfIgnoreCase(key));

                    if (positions.hasFlag(GraphemePositions.First))
                        randomPositions.Add(0);
                    
                    if (positions.hasFlag(GraphemePositions.Last))
                        randomPositions.Add(graphemesCount - 1);

                    if (positions.hasFlag(GraphemePositions.Middle))
                        randomPositions.Add(UnityEngine.Random.Range(1, graphemesCount - 1));

                    // Fallback when flags are set but none of First, Last or Middle applies: any
                    // index from 0 to graphemesCount - 1.
                    if (!randomPositions.Any())
                        randomPositions.Add(UnityEngine.Random.Range(0, graphemesCount));

                    var randomPosition = randomPositions.random();

                    var elementToFind = new ElementToFind
                    {
                        word = word,
                        grapheme = word.graphemes.ElementAt(randomPosition),
                        phonemeSound = word.phonemeSounds.ElementAt(randomPosition),
                        found = false
                    };

                    elementsToFind.Add(elementToFind);

                    wordsByGrapheme[key].RemoveAt(0);
                }
                else
                {
                    // When a key has no words left, it is removed. The i-- cancels the i++ below,
                    // so the next key takes the removed one's index instead of being skipped.
                    keys.Remove(key);
                    keysCount = keys.Count();
                    i--;

                    if (keysCount == 0)
                        break;
                }

                i++;
            }

            wordsToFind = elementsToFind.shuffle();
        }

        //--------------------------------------------------------------------------
        protected override void hookUpdateModel()
        {
            // Matched by word, so the entry with the same word as wordToFind is flagged.
            wordsToFind.First(w => w.word == wordToFind.word).found = true;
            foundWord = wordToFind;
            changeWordToFind();
        }

        //--------------------------------------------------------------------------
        protected override bool hookIsActivityEnded()
        {
            return wordsToFind.All(w => w.found == true);
        }

        //--------------------------------------------------------------------------
        protected override void loopModel()
        {
            // The replay draws a fresh set of words rather than reusing the previous one.
            setWordsToFind();
            wordsToFind.forEach(word => word.found = false);
        }

		//--------------------------------------------------------------------------
		protected virtual void changeWordToFind()
		{
			if (!isActivityEnded())
			{
				// Only unfound elements are candidates. After the end, wordToFind keeps its last
				// value.
				wordToFind = wordsToFind.random(w => w.found == false);
			}
		}
    }
}

/*
 * Chooses the words for the number-of-graphemes activity. For each grapheme, it gathers animated
 * words allowed by the rules that contain it at the allowed positions. Each grapheme keeps its
 * words with at most MAX_GRAPHEME_COUNT graphemes, and every matched word leaves the pool so a
 * later grapheme cannot pick it. It then takes one word per grapheme in turn until nbWordsMax
 * elements exist or every list is empty. A grapheme index is chosen from the position flags, and
 * the result is shuffled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes
{
    public class NumberOfGraphemesModel : WriteWordMultipleStatesModel
    {
        /// <summary>
        /// In WriteWordMultipleStatesModel.setWordsToFind a requirement of 0 lets every element
        /// pass the similar-word count check.
        /// </summary>
        protected override int nbWordsRequired
        {
            get { return 0; }
        }

        /// <summary>
        /// Does not call base.setWordsToFind, so muchTheSameWords is neither cleared nor filled
        /// here.
        /// </summary>
        protected override void setWordsToFind()
        {
            List<Word> allWords = WordsManager.words.filterByRules(activity.rules).onlyAnimated().ToList();
            Dictionary<string, List<Word>> selectedWords = new Dictionary<string, List<Word>> ();

            IEnumerable<Word> actualWords;
            foreach (string grapheme in graphemes)
            {
                actualWords = allWords
                    .containAtLeastOneGrapheme(new[] { grapheme }, positions)
                    .randomize();

                if (actualWords.Any())
                {
                    selectedWords.Add(grapheme, actualWords.Where(w => w.graphemes.Count() <= MAX_GRAPHEME_COUNT).ToList());
                    // Removes every matched word from the pool, including those over
                    // MAX_GRAPHEME_COUNT, so no word is listed under two graphemes.
                    foreach(var word in actualWords)
                    {
                        allWords.Remove(word);
                    }
                }
            }

            List<ElementToFind> elementsToFind = new List<ElementToFind>();
            List<string> graphemeKeys = selectedWords.Keys.shuffle().ToList();
            int nbGraphemeKeys = graphemeKeys.Count();
            int j = 0;
            // Round-robin over the shuffled keys: keys [a, b] with nbWordsMax 3 yield words for a,
            // b, a.
            while (nbGraphemeKeys > 0 && elementsToFind.Count < nbWordsMax)
            {
                var key = graphemeKeys.ElementAt(j % nbGraphemeKeys);
                if (selectedWords[key].Any())
                {
                    var selectedWord = selectedWords[key].ElementAt(0);
                    int nbOfGraphemesInWord = selectedWord.graphemes.Count();

                    var usableIndexes = new List<int>();
                    // With no position flags, the candidate is where the key first occurs in the
                    // word, ignoring case.
                    if (positions == GraphemePositions.None)
                        usableIndexes.Add(selectedWord.graphemes.indexOfIgnoreCase(key));

                    if (positions.hasFlag(GraphemePositions.First))
                        usableIndexes.Add(0);

                    if (positions.hasFlag(GraphemePositions.Last))
                        usableIndexes.Add(nbOfGraphemesInWord - 1);

                    // Unity's integer Random.Range excludes the maximum, so this picks an inner
                    // index from 1 to count - 2.
                    if (positions.hasFlag(GraphemePositions.Middle))
                        usableIndexes.Add(Random.Range(1, nbOfGraphemesInWord - 1));

                    if (!usableIndexes.Any())
                        usableIndexes.Add(Random.Range(0, nbOfGraphemesInWord));

                    // Picks at random among the collected indexes, so the stored grapheme can
                    // differ from the key when position flags are set.
                    var index = usableIndexes.random();
                    var elementToFind = new ElementToFind
                    {
                        word = selectedWord,
                        grapheme = selectedWord.graphemes.ElementAt(index),
                        phonemeSound = selectedWord.phonemeSounds.ElementAt(index),
                        found = false
                    };

                    elementsToFind.Add(elementToFind);
                    selectedWords[key].RemoveAt(0);
                }
                else
                {
                    // A key with no words left is dropped. j-- cancels the j++ below, so j now
                    // reaches the key that moved into that slot. With keys [a, b, c] and b empty
                    // at j = 1, the keys become [a, c] and j = 1 gives c.
                    graphemeKeys.Remove(key);
                    nbGraphemeKeys = graphemeKeys.Count();
                    j--;
                    if (nbGraphemeKeys == 0)
                    {
                        break;
                    }
                }
                j++;
            }

            // Shuffles so the play order does not follow the round-robin.
            wordsToFind = elementsToFind.shuffle();
        }
    }
}

/*
 * Picks target words for the spot-different variant. Eligible words pass the activity rules, are
 * animated and have a much-the-same word. They are grouped by grapheme, with each word claimed by
 * the first grapheme that matches it. Words are then drawn in turn from shuffled graphemes until
 * nbWordsMax targets exist or every group is empty. Each target takes its grapheme from a position
 * allowed by positions. Its nbWordsRequired similar words are stored in muchTheSameWords.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord.JalbeVel
{
    public class SpotDifferentWordKKModel : SpotDifferentWordModel
    {
        protected override void setWordsToFind()
        {
            List<Word> words = WordsManager.words.filterByRules(activity.rules).onlyAnimated().Where(word => word.hasMuchTheSame(WordsManager.words))
                .ToList();

            // Entries from a previous call are dropped before the map is refilled at the end.
            muchTheSameWords.Clear();

            Dictionary<string, List<Word>> wordsPerGrapheme = new Dictionary<string, List<Word>>();

            foreach (string grapheme in graphemes)
            {
                IEnumerable<Word> possibleWords = words.containAtLeastOneGrapheme(new[] { grapheme }, positions).randomize(-1);
                if (possibleWords.Any())
                {
                    // Only words with at most MAX_GRAPHEME_COUNT graphemes are kept. All matching
                    // words, long ones included, are still removed from the pool, so no later
                    // grapheme can claim them.
                    wordsPerGrapheme.Add(grapheme, possibleWords.Where(w => w.graphemes.Count() <= MAX_GRAPHEME_COUNT).ToList());
                    foreach (Word word in possibleWords)
                    {
                        words.Remove(word);
                    }
                }
            }

            List<ElementToFind> listOfElements = new List<ElementToFind>();
            List<string> graphemeKeys = wordsPerGrapheme.Keys.shuffle().ToList();
            int nbGraphemeKeys = graphemeKeys.Count();
            int index = 0;
            // Round robin over the keys: index % nbGraphemeKeys. For example, if a has 2 words, b
            // has 1 and nbWordsMax is 5, the picks are a, b, a. Then b is found empty and dropped,
            // a is found empty and dropped, and the loop breaks with 3 targets. With no keys at
            // all, the loop never runs and wordsToFind is empty.
            while (listOfElements.Count < nbWordsMax && nbGraphemeKeys > 0)
            {
                string grapheme = graphemeKeys.ElementAt(index % nbGraphemeKeys);
                if (wordsPerGrapheme[grapheme].Any())
                {
                    Word word = wordsPerGrapheme[grapheme].ElementAt(0);
                    int nbGraphemes = word.graphemes.Count();
                    List<int> availableIndexes = new List<int>();
                    // With no position flags, the candidate is where the grouping grapheme sits in
                    // the word.
                    if (positions == GraphemePositions.None)
                    {
                        availableIndexes.Add(word.graphemes.indexOfIgnoreCase(grapheme));
                    }
                    if (positions.hasFlag(GraphemePositions.First))
                    {
                        availableIndexes.Add(0);
                    }
                    if (positions.hasFlag(GraphemePositions.Last))
                    {
                        availableIndexes.Add(nbGraphemes - 1);
                    }
                    if (positions.hasFlag(GraphemePositions.Middle))
                    {
                        // Unity's integer Random.Range excludes its maximum, so this never picks
                        // the first or last grapheme. With 4 graphemes it picks 1 or 2.
                        availableIndexes.Add(Random.Range(1, nbGraphemes - 1));
                    }
                    if (! availableIndexes.Any())
                    {
                        // Used only when positions has flags other than First, Last and Middle;
                        // any grapheme of the word can then be chosen.
                        availableIndexes.Add(Random.Range(0, nbGraphemes));
                    }
                    // One allowed position is chosen at random. With First or Last set, the target
                    // grapheme can differ from the grapheme the word was grouped under.
                    int position = availableIndexes.random();
                    ElementToFind elem = new ElementToFind
                    {
                        word = word,
                        grapheme = word.graphemes.ElementAt(position),
                        phonemeSound = word.phonemeSounds.ElementAt(position),
                        found = false
                    };
                    listOfElements.Add(elem);
                    // The used word is removed, so the next visit to this grapheme takes the
                    // following word.
                    wordsPerGrapheme[grapheme].RemoveAt(0);
                }
                else
                {
                    graphemeKeys.Remove(grapheme);
                    nbGraphemeKeys = graphemeKeys.Count();
                    // Cancels the index++ below. After the key is removed, the same slot is read
                    // again against the shorter key list.
                    index--;
                    if (nbGraphemeKeys == 0)
                    {
                        break;
                    }
                }
                index++;
            }
            // Shuffled so the targets don't come out in round-robin grapheme order.
            wordsToFind = listOfElements.shuffle();
            foreach (ElementToFind elem in wordsToFind)
            {
                List<Word> similarWords = elem.word.muchTheSame(WordsManager.words.onlyAnimated()).shuffle().ToList();
                // Pads with random words of the same grapheme count until there are more than
                // nbWordsRequired candidates. Then Take keeps exactly nbWordsRequired. With
                // nbWordsRequired 1 and no similar word, two random words are added and the first
                // is kept.
                while (similarWords.Count() <= nbWordsRequired)
                {
                    similarWords.Add(WordsManager.words.random(w => w.graphemes.Count() == elem.word.graphemes.Count()));
                }
                muchTheSameWords.Add(elem, similarWords.Take(nbWordsRequired).AsEnumerable());
            }
        }
    }
}

/*
 * Chooses the words to find for a list-of-words round. Words allowed by the activity rules and
 * marked animated are grouped under each grapheme they contain at the wanted positions. Each word
 * is placed in at most one group, and only words short enough are kept. Words are then taken from
 * the groups in turn, in shuffled group order, up to nbWordsMax, each with a grapheme index picked
 * from the wanted positions. Finally, any word with fewer similar words than nbWordsRequired is
 * dropped, and the similar words of each kept word are stored in muchTheSameWords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords.JalbeVel
{
	public class ListOfWordsKKModel : WriteWordMultipleStatesModel
	{
		#region Implementation WriteWordMultipleStatesModel

		/// <summary>
		/// A word to find is kept only if muchTheSame returns at least this many words.
		/// </summary>
		protected override int nbWordsRequired
		{
			get
			{
				return (2);
			}
		}

		protected override void setWordsToFind()
		{
			List<Word> words = WordsManager.words.filterByRules(activity.rules).onlyAnimated().ToList();
			this.muchTheSameWords.Clear();

			Dictionary<string, List<Word>> wordsPerGrapheme = new Dictionary<string, List<Word>>();
			IEnumerable<Word> graphemeWords;
			foreach (string grapheme in graphemes)
			{
				graphemeWords = words.containAtLeastOneGrapheme(new string[] { grapheme }, positions).randomize(-1);
				if (graphemeWords.Any())
				{
					// Only words within MAX_GRAPHEME_COUNT are kept, but all matching words leave
					// the pool below, so an earlier grapheme in the loop claims a shared word even
					// when it is too long.
					wordsPerGrapheme.Add(grapheme, graphemeWords.Where(w => w.graphemes.Count() <= MAX_GRAPHEME_COUNT).ToList());
					foreach (Word w in graphemeWords)
					{
						words.Remove(w);
					}
				}
			}

			List<ElementToFind> elementsToFind = new List<ElementToFind>();
			List<string> graphemeKeys = wordsPerGrapheme.Keys.shuffle().ToList();
			int nbGraphemeKeys = graphemeKeys.Count();

			string key;
			Word word;
			// Round-robin over the groups: with keys [a, b] and nbWordsMax 3, words come from a,
			// b, a. The loop also ends when every group is exhausted.
			for (int ii = 0; elementsToFind.Count() < nbWordsMax && nbGraphemeKeys > 0; ii++)
			{
				key = graphemeKeys.ElementAt(ii % nbGraphemeKeys);
				if (wordsPerGrapheme[key].Any())
				{
					word = wordsPerGrapheme[key].ElementAt(0);
					int nbGraphemes = word.graphemes.Count();
					List<int> availableIndexes = new List<int>();

					// Check indexes availables
					if (positions == GraphemePositions.None)
					{
						// With no position flag, the index is where the key grapheme first appears
						// in the word.
						availableIndexes.Add(word.graphemes.indexOfIgnoreCase(key));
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
						// Unity's integer Range excludes the upper bound, so for a word of 5
						// graphemes this picks 1, 2 or 3, never the first or last.
						availableIndexes.Add(UnityEngine.Random.Range(1, nbGraphemes-1));
					}

					if (!availableIndexes.Any())
					{
						// Fallback when no flag matched: any grapheme index of the word.
						availableIndexes.Add(UnityEngine.Random.Range(0, nbGraphemes));
					}

					// The grapheme stored is the one at the chosen index, which for First or Last
					// can differ from the group key.
					int index = availableIndexes.random();

					ElementToFind elementToFind = new ElementToFind
					{
						word = word,
						grapheme = word.graphemes.ElementAt(index),
						phonemeSound = word.phonemeSounds.ElementAt(index),
						found = false
					};

					// Add Element to find
					elementsToFind.Add(elementToFind);

					// Remove Word selected
					wordsPerGrapheme[key].RemoveAt(0);
				}
				else
				{
					// ii is decremented so that the next pass reads the same slot in the shortened
					// list: with [a, b, c] and b empty at ii 1, the next pass reads c.
					graphemeKeys.Remove(key);
					nbGraphemeKeys = graphemeKeys.Count();
					ii--;
					if (nbGraphemeKeys == 0)
					{
						break;
					}
				}
			}

			// Set words to find
			this.wordsToFind = elementsToFind.shuffle();

			// Check how many words are same as the words to find
			List<ElementToFind> elementsToRemove = new List<ElementToFind>();
			IEnumerable<Word> sameWords;
			// Words are stored with their similar words only when there are enough of them; the
			// rest are collected for removal.
			foreach (ElementToFind w in wordsToFind)
			{
				sameWords = w.word.muchTheSame(WordsManager.words).shuffle();
				if (sameWords.Count() >= nbWordsRequired)
				{
					muchTheSameWords.Add(w, sameWords);
				}
				else
				{
					elementsToRemove.Add(w);
				}
			}

			// Remove words to find which don't have enough same words
			List<ElementToFind> remainingWordsToFind = this.wordsToFind.ToList();
			elementsToRemove.forEach(toRemove => remainingWordsToFind.Remove(toRemove));
			this.wordsToFind = remainingWordsToFind.AsEnumerable();
		}

		#endregion // End Implementation WriteWordMultipleStatesModel
	}
}

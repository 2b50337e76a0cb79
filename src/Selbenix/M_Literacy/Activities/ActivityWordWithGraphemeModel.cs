/*
 * Variant of the word activity where words are grouped and worked through one grapheme at a time.
 * It rebuilds per-grapheme word lists from available words at the activity's positions, then fills
 * wordsToFind round-robin with a random word per group, each tagged with the group's grapheme.
 * graphemeToFind starts as the first element. It moves to the first unfound element only when
 * every word sharing the current grapheme is found. getWordsByGrapheme exposes the chosen words
 * for one grapheme.
 */
using Selbenix.Framework;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix.M_Literacy.Activities
{
	public class ActivityWordWithGraphemeModel : ActivityWordModel
	{
		public ElementToFind graphemeToFind { get; protected set; }

		public ElementToFind foundGrapheme { get; protected set; }

		private Dictionary<string, List<Word>> wordsOfGrapheme { get; set; }

		//--------------------------------------------------------------------------
		protected override void hookInitModel(Activity _activity)
		{
			graphemes = _activity.graphemes;
			positions = _activity.graphemePositions;
			activity = _activity;
			wordsOfGrapheme = new Dictionary<string, List<Word>>();

			nbWordsMax = _activity.nbWordsMax <= 0
							? ActivityExtension.nbWordsMax(_activity)
							: _activity.nbWordsMax;

			setWordsToFind();
			// The base picker draws a random wordToFind once. The override below never changes
			// wordToFind afterwards.
			base.changeWordToFind();
			graphemeToFind = wordsToFind.ElementAt(0);
		}

		//--------------------------------------------------------------------------
		protected override void setWordsToFind()
		{
			// Unlike the base class, there is no retry without position constraints, and words
			// come from availableWords, which subclasses can override.
			var words = availableWords(activity).ToList();
			wordsOfGrapheme.Clear();
			
			IEnumerable<Word> wordsFound;
			
			foreach (var grapheme in graphemes)
			{
				wordsFound = words.containAtLeastOneGrapheme(new[] { grapheme }, positions).randomize();
				
				if (wordsFound.Any())
				{
					wordsOfGrapheme.Add(grapheme, wordsFound.ToList());
					
					foreach (var wordFound in wordsFound)
					{
						words.Remove(wordFound);
					}
				}
			}

			var wordsToFind = new List<ElementToFind>();

			var keys = wordsOfGrapheme.Keys.shuffle().ToList();
			var keysCount = keys.Count();

			int i = 0;

			while (wordsToFind.Count < nbWordsMax && keysCount > 0)
			{
				var key = keys.ElementAt(i % keysCount);
				
				if (wordsOfGrapheme[key].Any())
				{
					// Picks at random from the group and removes that word below. The i-- in the
					// else branch keeps the round robin on the next key when a group is dropped.
					var word = wordsOfGrapheme[key].random();

					wordsToFind.Add(new ElementToFind
					{
						word = word,
						grapheme = key,
						phonemeSound = word.phonemeSounds.ElementAt(word.graphemes.indexOfIgnoreCase(key)),
						found = false
					});

					wordsOfGrapheme[key].Remove(word);
				}
				else
				{
					keys.Remove(key);
					keysCount = keys.Count();
					i--;

					if (keysCount == 0)
						break;
				}

				i++;
			}

			this.wordsToFind = wordsToFind.shuffle();
		}

		//--------------------------------------------------------------------------
		protected override void hookUpdateModel()
		{
			// Compares with foundWord, which callers set through the public setter, rather than
			// with wordToFind.
			wordsToFind.First(e => e == foundWord).found = true;
			foundGrapheme = graphemeToFind;
			changeWordToFind();
		}

		//--------------------------------------------------------------------------
		protected override void changeWordToFind()
		{

			// The grapheme changes only when all elements with the current grapheme are found and
			// some element is still unfound. The next grapheme is the first unfound element in the
			// shuffled order.
			if (wordsToFind.Where(e => e.grapheme.isEqual(graphemeToFind.grapheme, false)).All(e => e.found == true)
			 && !isActivityEnded())
			{
				graphemeToFind = wordsToFind.First(e => e.found == false);
			}
		}

		//--------------------------------------------------------------------------
		protected virtual IEnumerable<Word> availableWords(Activity _activity)
		{
			return WordsManager.words.filterByRules(_activity.rules).onlyIllustrated();
		}

		//--------------------------------------------------------------------------
		public IEnumerable<Word> getWordsByGrapheme(string _grapheme)
		{
			return wordsToFind.Where(e => e.grapheme.isEqual(_grapheme, false)).Select(e => e.word);
		}
	}
}

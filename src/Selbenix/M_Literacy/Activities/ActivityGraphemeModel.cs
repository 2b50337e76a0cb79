/*
 * Builds a grapheme-finding round. At init it collects the illustrated words allowed by the
 * activity rules and groups them under one ElementToFind per grapheme that has matching words. It
 * then picks a random unfound grapheme as graphemeToFind. Each hookUpdateModel call marks the
 * current target found, records it in foundGrapheme and draws the next one. The round ends when
 * every element is found, and loopModel clears the flags so the same elements replay.
 */
using System.Collections.Generic;
using Selbenix.Framework;
using System.Linq;

namespace Selbenix.M_Literacy.Activities
{
	public class ActivityGraphemeModel : ActivityModel
	{
		//--------------------------------------------------------------------------
		public ElementToFind foundGrapheme { get; protected set; }

		public ElementToFind graphemeToFind { get; set; }

		public GraphemePositions positions { get; protected set; }

		public IEnumerable<ElementToFind> elementsToFind { get; protected set; }

		//--------------------------------------------------------------------------
		public IEnumerable<Word> wordsOfFoundGrapheme => wordsByGrapheme[foundGrapheme];
		public IEnumerable<Word> wordsOfGraphemeToFind => wordsByGrapheme[graphemeToFind];
		protected IDictionary<ElementToFind, IEnumerable<Word>> wordsByGrapheme;

		//--------------------------------------------------------------------------
		protected override void hookInitModel(Activity _activity)
		{
			// Materialized as a List because the words claimed by one grapheme are removed from it
			// below, so later graphemes cannot take them again.
			var words = WordsManager.words.filterByRules(_activity.rules).onlyIllustrated().ToList();

			var nbWordsByGrapheme = _activity.nbWordsByGrapheme;
			positions = _activity.graphemePositions;

			if (nbWordsByGrapheme <= 0)
				nbWordsByGrapheme = ActivityExtension.nbWordsByGrapheme(_activity);

			wordsByGrapheme = new Dictionary<ElementToFind, IEnumerable<Word>>();

			// When no word contains the grapheme at the given positions, search words
			// without position constraints, and remove already used words.
			#region
			
			IEnumerable<Word> wordsForGrapheme;
			foreach (var grapheme in _activity.graphemes)
			{
				// The case comes from getCaseDependingOnSettings, and the same cased string
				// becomes the grapheme of the dictionary key below.
				wordsForGrapheme = words.containAtLeastOneGrapheme(new[] { grapheme.getCaseDependingOnSettings() }, positions);

				if (!wordsForGrapheme.Any())
				{
					wordsForGrapheme = words.containAtLeastOneGrapheme(new[] { grapheme.getCaseDependingOnSettings() }, GraphemePositions.None);
				}

				// A grapheme that matches no word, even without a position constraint, gets no
				// entry and never becomes a target.
				if (wordsForGrapheme.Any())
				{
					wordsByGrapheme.Add(
						new ElementToFind { grapheme = grapheme.getCaseDependingOnSettings() },
						wordsForGrapheme
						);

					foreach (var wordForGrapheme in wordsForGrapheme)
					{
						words.Remove(wordForGrapheme);
					}
				}
			}

			// These key objects are the elements whose found flags change later, so
			// wordsOfGraphemeToFind and wordsOfFoundGrapheme look up with the same objects.
			elementsToFind = wordsByGrapheme.Keys;
			
			#endregion

			changeGraphemeToFind();
		}

		//--------------------------------------------------------------------------
		protected override void hookUpdateModel()
		{
			// Matches with ==, so graphemeToFind must be one of the element objects or equal under
			// ElementToFind's own equality. First throws when nothing matches.
			elementsToFind.First(w => w == graphemeToFind).found = true;
			foundGrapheme = graphemeToFind;
			changeGraphemeToFind();
		}

		//--------------------------------------------------------------------------
		protected override bool hookIsActivityEnded()
		{
			return elementsToFind.All(w => w.found == true);
		}

		//--------------------------------------------------------------------------
		protected void changeGraphemeToFind()
		{
			// After the last element is found, graphemeToFind is not replaced and keeps the last
			// target.
			if (!isActivityEnded())
			{
				graphemeToFind = elementsToFind.random(e => e.found == false);
			}
		}

		//--------------------------------------------------------------------------
		protected override void loopModel()
		{
			elementsToFind.forEach(e => e.found = false);
		}
	}
}

/*
 * Picks one illustrated word for each of exactly two graphemes and tracks which of them have been
 * found. Words come from WordsManager, filtered by the activity's rules. Each grapheme prefers a
 * word where it sits in GraphemePosition.First and falls back to GraphemePosition.None. Each
 * chosen word leaves the pool, so the two graphemes get different words. The result is shuffled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound
{
	public class DifferentGraphemesForSameSoundModel : ActivityModel
	{
		public IEnumerable<ElementToFind> graphemesToFind { get; protected set; }
		public ElementToFind foundGrapheme { get; set; }

		protected override void hookInitModel (Activity _activity)
		{
			if (_activity.graphemes.Count () != 2)
				throw new System.Exception ("The number of given graphemes is not equal to 2");

			List<Word> words = new List<Word> (WordsManager.words.filterByRules (_activity.rules).onlyIllustrated ());
			List<ElementToFind> elements = new List<ElementToFind> ();
			foreach (string grapheme in _activity.graphemes)
			{
				IEnumerable<Word> compatibleWords = words.Where (w => w.containsGrapheme (grapheme, GraphemePosition.First));
				if (!compatibleWords.Any ())
					compatibleWords = words.Where (w => w.containsGrapheme (grapheme, GraphemePosition.None));
				Word randomWord = compatibleWords.random ();
				words.Remove (randomWord);
				elements.Add (new ElementToFind () { grapheme = grapheme, word = randomWord });
			}
			graphemesToFind = elements.shuffle ();
		}
		
		protected override bool hookIsActivityEnded ()
		{
			return graphemesToFind.All (e => e.found == true);
		}
		
		protected override void hookUpdateModel ()
		{
			// First throws if foundGrapheme matches no element, so it must be set before an
			// update.
			graphemesToFind.First (e => e == foundGrapheme).found = true;
		}

		protected override void loopModel ()
		{
			graphemesToFind.forEach (word => { word.found = false; });
		}
    }
}

/*
 * Free-mode model: each update passes to randomize, with the per-grapheme count, the illustrated
 * words matching the stamped grapheme and its phoneme. Words starting with the grapheme are
 * preferred; when there are none, words matching at any position are used. The activity never
 * reports itself ended.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.Free
{
	public class WhatDoYouSeeFreeModel : ActivityGraphemeModel
	{
		public WhatDoYouSeeFreeModel()
		{
		}

		#region Public Methods

		public IEnumerable<Word> words
		{
			get; private set;
		}

		public string stampedGrapheme
		{
			get; set;
		}


		#endregion

		#region Private Methods

		private IEnumerable<Word> allWords;

		private int nbWords;

		#endregion

		protected override void hookInitModel(Activity _activity)
		{
			allWords = WordsManager.words.onlyIllustrated();
			nbWords = _activity.nbWordsByGrapheme();
		}

		protected override void hookUpdateModel()
		{
			var matchingGraphemeWords = allWords.matchAtLeastOneGraphemeAndItsPhoneme(new string[]{stampedGrapheme}, GraphemePositions.First);
			if(!matchingGraphemeWords.Any())
			{
				matchingGraphemeWords = allWords.matchAtLeastOneGraphemeAndItsPhoneme(new string[]{stampedGrapheme}, GraphemePositions.None);
			}
			words = matchingGraphemeWords.randomize(nbWords);
		}

		protected override bool hookIsActivityEnded()
		{
			return false;
		}
	}
}

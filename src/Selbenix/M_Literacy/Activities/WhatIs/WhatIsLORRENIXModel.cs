/*
 * Asks one word per grapheme in list order, moving to the first unfound word after each success.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs
{
	/// <summary>
	/// Rules of the activity for all brands except jalbevel
	/// </summary>
    public class WhatIsLORRENIXModel : WhatIsModel
    {
        protected override void setWordsToFind()
        {
            base.setWordsToFind();
			List<ElementToFind> wordsWithoutGraphemeDuplicate = new List<ElementToFind>();
			foreach (var e in wordsToFind)
			{
				// Only the first word per grapheme is kept: graphemes c, c, d keep the first and
				// third words.
				bool hasSameGrapheme = wordsWithoutGraphemeDuplicate.Any(elem => elem.grapheme.isEqual(e.grapheme, false));
				if (!hasSameGrapheme) {
					wordsWithoutGraphemeDuplicate.Add(e);
				}
			}
			wordsToFind = wordsWithoutGraphemeDuplicate;

			// An empty list makes ElementAt(0) throw.
			graphemeToFind = wordsToFind.ElementAt(0);
        }

		protected override void hookUpdateModel()
		{
			// A specific treatment for this model
			wordsToFind.First(e => e == graphemeToFind).found = true;
			foundGrapheme = graphemeToFind;
		
			if (!isActivityEnded())
			{
				graphemeToFind = wordsToFind.First(e => !e.found);
			}
		}
	}
}

using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs
{
	/// <summary>
	/// Rules of the activity for JalbeVel brand
	/// </summary>
    public class WhatIsKKModel : WhatIsModel
    {
		/// <summary>
		/// All The words, not only a list of 1 grapheme
		/// </summary>
		protected override void setWordsToFind()
		{
			base.setWordsToFind();
			// Easy activity, same as LORRENIX for now
			graphemeToFind = wordsToFind.random();
		}

		protected override void hookUpdateModel()
		{
			// A specific treatment for this model
			wordsToFind.First(e => e == graphemeToFind).found = true;
			foundGrapheme = graphemeToFind;
		
			if (!isActivityEnded())
			{
				// Try to find a word different from foundgrapheme
				if (wordsToFind.Any (e => !e.found && !e.grapheme.isEqual(foundGrapheme.grapheme, false))) {
					graphemeToFind = wordsToFind.First(e => !e.found && !e.grapheme.isEqual(foundGrapheme.grapheme, false));
				} else {
					graphemeToFind = wordsToFind.First(e => !e.found);
				}
			}
		}
	} 
}

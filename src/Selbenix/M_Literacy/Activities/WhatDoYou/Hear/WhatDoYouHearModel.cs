/*
 * On each update, marks every element found whose grapheme sounds like the target, such as two
 * spellings of one sound. It then records the target as found and moves on to the next target.
 */
using System.Linq;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.Hear
{
	public class WhatDoYouHearModel : ActivityGraphemeModel
	{
		public WhatDoYouHearModel() { } 

		protected override void hookUpdateModel()
		{
			for(int i = 0; i < elementsToFind.Count(); i++)
			{
				var grapheme = elementsToFind.ElementAt(i).grapheme;
				if(grapheme.getPhonemeSoundOfGrapheme().isEqual(graphemeToFind.grapheme.getPhonemeSoundOfGrapheme()))
				{
					elementsToFind.ElementAt(i).found = true;
				}
			}
			foundGrapheme = graphemeToFind;
			changeGraphemeToFind();
		}
	}
}

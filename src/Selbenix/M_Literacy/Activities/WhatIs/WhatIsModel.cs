using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs
{
    /// <summary>
    /// Abstract model for graphemes
    /// </summary>
    public class WhatIsModel : ActivityWordWithGraphemeModel
    {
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

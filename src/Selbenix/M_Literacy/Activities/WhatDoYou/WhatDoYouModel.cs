/*
 * Adds nothing; updates defer entirely to the base grapheme model.
 */
namespace Selbenix.M_Literacy.Activities.WhatDoYou
{
    public class WhatDoYouModel : ActivityGraphemeModel
	{
		public WhatDoYouModel() { } 

		protected override void hookUpdateModel()
		{
			base.hookUpdateModel();
		}
	}
}

/*
 * Relays the view's card-click event back to the view's triggerOnClickCard, but only while inputs
 * are accepted, and refreshes the idle timer on each accepted click.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.JalbeVel
{
	public class WhatDoYouSeeKKController : WhatDoYouController
	{
		public WhatDoYouSeeKKController()
		{
		}

		protected WhatDoYouSeeKKView viewKK
		{
			get; private set;
		}

		protected override void hookInitController(Activity _activity)
		{
			base.hookInitController(_activity);
			viewKK = activityView as WhatDoYouSeeKKView;
			viewKK.onClickCard += onClickCard;
		}

		protected override void hookOnDestroy()
		{
			base.hookOnDestroy();
			viewKK.onClickCard -= onClickCard;
		}

		protected void onClickCard()
		{
			if(canDetectInputs)
			{
				lastActivity = Time.time;
				viewKK.triggerOnClickCard();
			}

		}
	}
}

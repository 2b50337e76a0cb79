/*
 * In free mode there is no target to match. A stamped piece that is not upside down blocks inputs,
 * is stored on the free model and triggers the model's update. An upside-down letter only plays
 * the upside-down feedback.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.Free
{
	public class WhatDoYouSeeFreeController : WhatDoYouController
	{
		public WhatDoYouSeeFreeController()
		{
		}

		protected WhatDoYouSeeFreeView viewFree
		{
			get; private set;
		}

		protected override void hookInitController(Activity _activity)
		{
			base.hookInitController(_activity);
			viewFree = view as WhatDoYouSeeFreeView;
		}

		protected override void handleAnswer(LiteracyCard _card, Piece _piece = null)
		{
			if(canDetectInputs)
			{
				lastActivity = Time.time;

				if(_piece.isLetterUpsideDown())
				{
					activityView.triggerPlayLetterUpsideDown();
				}
				else
				{
					canDetectInputs = false;
                    viewFree.modelFree.stampedGrapheme = _piece.name;
					viewFree.modelFree.updateModel();
				}
			}
		}
	}
}

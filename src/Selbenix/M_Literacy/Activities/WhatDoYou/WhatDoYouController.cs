/*
 * Base controller for the what-do-you activities. It subscribes to the view's piece-read event. A
 * stamp is judged good when its case-adjusted name equals the target grapheme, and that name is
 * stored on the view first. The card colour is reset before the shared good-answer handling runs.
 */
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou
{
	public class WhatDoYouController : ActivityController
	{
		public WhatDoYouController()
		{
		}

		protected WhatDoYouView view
		{
			get; private set;
		}

		protected override void hookInitController(Activity _activity)
		{
			view = activityView as WhatDoYouView;
			view.onPieceRead += handleAnswer;
		}

		protected override void hookOnDestroy()
		{
			view.onPieceRead -= handleAnswer;
		}

		protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			bool isGood = false;

			if(_piece != null)
			{
				view.stampedGrapheme = _piece.name.getCaseDependingOnSettings();
				isGood = _piece.name.getCaseDependingOnSettings().isEqual(view.model.graphemeToFind.grapheme);
			}
			
			return isGood;
		}

		protected override void hookBeforeGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			view.resetCardColorToNormal();
			base.hookBeforeGoodAnswer(_card, _piece);
		}
	}
}

/*
 * Controller for the hear activity. An answer is good when the stamped grapheme has the same
 * phoneme sound as the target, so a different spelling of the same sound is accepted. Before the
 * good answer is applied, the model's target is switched to the element whose grapheme equals the
 * stamped one, if there is such an element.
 */
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.Hear
{
	public class WhatDoYouHearController : WhatDoYouController
	{
		public WhatDoYouHearController()
		{
		}

		protected WhatDoYouHearView whatDoYouHearView
		{
			get; private set;
		}

		protected override void hookInitController(Activity _activity)
		{
			base.hookInitController(_activity);
			whatDoYouHearView = activityView as WhatDoYouHearView;
			whatDoYouHearView.onClickTeacher += onClickTeacher;
		}

		protected override void hookOnDestroy()
		{
			base.hookOnDestroy();
			whatDoYouHearView.onClickTeacher -= onClickTeacher;
		}

		protected override void hookBeforeGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			if(!_piece.name.isEqual(view.model.graphemeToFind.grapheme, false))
			{
				var newElement = view.model.elementsToFind.FirstOrDefault(element => element.grapheme.isEqual(_piece.name, false));
				if(newElement != null)
				{
					view.model.graphemeToFind = newElement;
				}
			}
		}

		protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			bool isGood = false;

			if(_piece != null)
			{
				// Stored before the comparison so the wrong-answer feedback can display what was
				// stamped.
				view.stampedGrapheme = _piece.name;
				isGood = _piece.name.getPhonemeSoundOfGrapheme().isEqual(view.model.graphemeToFind.grapheme.getPhonemeSoundOfGrapheme(), false);
			}
			
			return isGood;
		}

		protected virtual void onClickTeacher()
		{
			// Teacher clicks are ignored while inputs are blocked; otherwise they reset the idle
			// timer and replay the target sound.
			if(canDetectInputs)
			{
				lastActivity = Time.time;

				if(view is WhatDoYouHearView)
				{
					((WhatDoYouHearView)view).readGraphemeToFind();
				}
			}
		}
	}
}

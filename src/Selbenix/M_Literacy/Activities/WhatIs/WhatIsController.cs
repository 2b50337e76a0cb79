/*
 * Connects a WhatIsView to answer handling: stamping a piece on the card is checked by
 * isGoodAnswer, and clicking the word replays its audio. The handlers are unhooked in
 * hookOnDestroy.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs
{
    /// <summary>
    /// Control behaviour of What Is activity
    /// </summary>
    public class WhatIsController : ActivityController
    {
		protected WhatIsView view { get; private set; }

        protected override void hookInitController(Activity _activity)
        {
			// The activity view must be a WhatIsView, or view is null and the subscriptions below
			// throw.
			view = activityView as WhatIsView;
			view.onPieceRead += handleAnswer;
			view.onClickWord += onClickWord;
        }

		protected override void hookOnDestroy()
		{
			view.onPieceRead -= handleAnswer;
			view.onClickWord -= onClickWord;
		}

		protected virtual void onClickWord()
		{
			if (canDetectInputs) {
				lastActivity = Time.time;
				view.readWord();
			}
		}

		/// <summary>
		/// Check if user has selected the good word
		/// </summary>
		protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			bool isGoodAnswer = false;
			
			// With no piece, the answer is always wrong.
			if (_piece != null) {
				// The stamped name is stored before the check so the view's wrong-answer feedback
				// can show it.
				view.stampedGrapheme = _piece.name;
				isGoodAnswer = _piece.name.isEqual (view.model.graphemeToFind.grapheme, false);
			}

			return isGoodAnswer;
		}
	} 
}

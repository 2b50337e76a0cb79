/*
 * Base controller for writing activities. It links the view's card-click, word-click and
 * piece-read events to its handlers on init and unlinks the same handlers on destroy. Card and
 * word clicks, when inputs are accepted, record the time of activity and replay the word.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selbenix.M_Literacy.Activities.Write
{
	public abstract class WriteController : ActivityController
	{
		#region Attributes

		protected WriteView view;

		#endregion // End Attributes

		#region Implementation ActivityController

		protected override void hookInitController(Activity _activity)
		{
			// The activity view must be a WriteView for the subscriptions below to work.
			this.view = this.activityView as WriteView;

			this.view.onClickCard += onClickWriteCard;
			this.view.onClickWord += onClickWord;
			// Piece reads go to handleAnswer, where subclasses such as the grapheme controller
			// judge the stamp through isGoodAnswer.
			this.view.onPieceRead += handleAnswer;
		}

		protected override void hookOnDestroy()
		{
			this.view.onClickCard -= onClickWriteCard;
			this.view.onClickWord -= onClickWord;
			this.view.onPieceRead -= handleAnswer;
		}

		#endregion // End Implementation ActivityController

		#region Methods

		/// <summary>
		/// A write-card click does the same as a word click; the card itself is not used here.
		/// </summary>
		protected virtual void onClickWriteCard(WriteCard _card)
		{
			if (this.canDetectInputs)
			{
				this.lastActivity = Time.time;
				this.view.playOnClickWord();
			}
		}

		protected virtual void onClickWord()
		{
			if (this.canDetectInputs)
			{
				this.lastActivity = Time.time;
				this.view.playOnClickWord();
			}
		}

		#endregion // End Methods
	}
}

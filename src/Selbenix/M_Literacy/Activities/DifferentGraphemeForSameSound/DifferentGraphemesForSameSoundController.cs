/*
 * Judges the same-sound activity: a piece read on a card is right when the card's grapheme matches
 * the piece's name. hookInitController casts the view and subscribes to its piece-read and
 * card-click events, and hookOnDestroy removes both. While inputs are allowed, clicking a card
 * replays its grapheme sound.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound
{
	public class DifferentGraphemesForSameSoundController : ActivityController
	{
		protected DifferentGraphemesForSameSoundView view { get; private set; }

		protected override bool isGoodAnswer (LiteracyCard _card, Piece _piece = null)
        {
			bool result = false;
			if (_card is DifferentGraphemesForSameSoundCard)
			{
				if (_piece != null)
				{
					DifferentGraphemesForSameSoundCard clickableCard = _card as DifferentGraphemesForSameSoundCard;
					// The card is stored on the view before judging, whether the answer is right
					// or wrong, so the view's answer animations can target it.
					view.triggeredCard = clickableCard;
					result = clickableCard.element.grapheme.isEqual (_piece.name, false);
				}
			}
			return result;
        }
        protected override void hookInitController (Activity _activity)
		{
			view = activityView as DifferentGraphemesForSameSoundView;
			view.onPieceRead += handleAnswer;
			view.onClickCard += onClickCard;
		}
		
		protected override void hookOnDestroy ()
		{
			view.onPieceRead -= handleAnswer;
			view.onClickCard -= onClickCard;
		}

		protected virtual void onClickCard (DifferentGraphemesForSameSoundCard _card)
		{
			if (canDetectInputs)
			{
				lastActivity = Time.time;
				view.triggerPlayAudioClip (_card.element.grapheme.getGraphemeAudioClip ());
			}
		}
		
		/// <summary>
		/// Records the found element so the model's update can mark it as found.
		/// </summary>
		protected override void hookBeforeGoodAnswer (LiteracyCard _card, Piece _piece = null)
		{
			if (_card is DifferentGraphemesForSameSoundCard)
				view.model.foundGrapheme = (_card as DifferentGraphemesForSameSoundCard).element;
		}
    }
}

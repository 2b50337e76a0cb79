/*
 * Connects the I-spy view to the shared answer handling. A piece read by the view goes to
 * handleAnswer, and a click on a word card only replays that word while inputs are accepted.
 * isGoodAnswer records the triggered card on the view and accepts it only when a piece is given,
 * its name equals the card's grapheme, and the model lists the card's word under that grapheme.
 * hookBeforeGoodAnswer then stores that card's element as the model's found word.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.ISpy
{
	public class ISpyController : ActivityController
	{
		#region PROPERTIES

		protected ISpyView view { get; private set; }

		#endregion

		#region PROTECTED METHODS

		protected override void hookInitController( Activity _activity )
		{
			view = activityView as ISpyView;
			view.onPieceRead += handleAnswer;
			view.onClickCard += onClickCard;
		}

		protected override void hookOnDestroy()
		{
			view.onPieceRead -= handleAnswer;
			view.onClickCard -= onClickCard;
		}

		protected virtual void onClickCard( WordPieceReadClickableCard _card )
		{
			if ( canDetectInputs )
			{
				// The click counts as activity, so lastActivity is updated as well.
				lastActivity = Time.time;
				view.triggerPlayAudioClip( _card.element.word.getAudioClip() );
			}
		}

		protected override void hookBeforeGoodAnswer( LiteracyCard _card, Piece _piece = null )
		{
			if ( _card is WordPieceReadClickableCard )
			{
				var cardRead = _card as WordPieceReadClickableCard;
				view.model.foundWord = cardRead.element;
			}
		}

		protected override bool isGoodAnswer( LiteracyCard _card, Piece _piece = null )
		{
			bool goodAnswer = false;
			// A card arriving without a piece is never a good answer.
			if ( _card is WordPieceReadClickableCard && _piece != null )
			{
				var cardRead = _card as WordPieceReadClickableCard;
				view.triggeredCard = cardRead;

				goodAnswer = _piece.name.isEqual( cardRead.element.grapheme, false ) &&  view.model.getWordsByGrapheme( _piece.name ).Contains( cardRead.element.word );
			}
			return goodAnswer;
		}

		#endregion
	}
}

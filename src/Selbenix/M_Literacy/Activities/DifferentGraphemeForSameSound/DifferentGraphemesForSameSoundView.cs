/*
 * Shows one card per model element, forwards card clicks and piece reads to the controller as
 * typed events, and plays the spoken sequences. hookOnModelInit binds serialized cards to the
 * model's elements in order, then plays the statement. On an accepted answer, hookOnModelUpdate
 * unhooks the triggered card so it ignores further input. It then shakes the card and plays its
 * grapheme, rotates it, and says "as in" followed by the card's word. The controller sets
 * triggeredCard before a right or wrong answer is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound
{
	public class DifferentGraphemesForSameSoundView : ActivityView
	{
		public event Action<DifferentGraphemesForSameSoundCard, Piece> onPieceRead;
		public event Action<DifferentGraphemesForSameSoundCard> onClickCard;

		public override ActivityPrefabType prefabType { get { return ActivityPrefabType.DifferentGraphemesForSameSound; } }

		protected IEnumerable<DifferentGraphemesForSameSoundCard> cards { get { return _cards; } }

		[SerializeField] private List<DifferentGraphemesForSameSoundCard> _cards;

		public DifferentGraphemesForSameSoundModel model { get; protected set; }

		public DifferentGraphemesForSameSoundCard triggeredCard { get; set; }

		#region default functions
		protected override void hookInitView ()
		{
			model = activityModel as DifferentGraphemesForSameSoundModel;
		}

		protected override IEnumerator hookOnModelInit ()
		{
			// The serialized card list needs at least as many cards as the model has elements, or
			// ElementAt throws; extra cards are left untouched.
			for (int i = 0; i < model.graphemesToFind.Count (); i++)
			{
				DifferentGraphemesForSameSoundCard card = cards.ElementAt (i);

				card.init (model.graphemesToFind.ElementAt (i), false);

				card.onClick += triggerOnClickCard;
				card.onPieceRead += triggerOnPieceRead;

				card.gameObject.SetActive (true);
			}

			yield return hookStatement (LocalizationManagerType.mainLanguage);
		}

		protected override IEnumerator hookOnModelUpdate ()
		{
			// Show where we find the word
			triggeredCard.onClick -= triggerOnClickCard;
			triggeredCard.onPieceRead -= triggerOnPieceRead;

			triggeredCard.animator.playAnimation (ComponentAnimation.Shake);
			yield return playAudioClip (triggeredCard.element.grapheme.getGraphemeAudioClip ());
			yield return waitShort;

			triggeredCard.animator.playAnimation (ComponentAnimation.Rotate);
			yield return playAudioClip (StatementExtension.getAudioClip (StatementName.AsIn));
			yield return waitShort;
			yield return playAudioClip (triggeredCard.element.word.getAudioClip ());
			yield return waitShort;
		}
		#endregion

		#region statements
		protected override IEnumerator hookSetUp () { yield return null; }

		protected override IEnumerator hookStatement (LocalizationManagerType _languageType)
		{
			yield return playAudioClip (StatementExtension.getAudioClip (StatementName.TheSound));
			yield return waitShort;
			// Only the first element's grapheme sound is spoken in the statement.
			yield return playAudioClip (model.graphemesToFind.ElementAt (0).grapheme.getGraphemeAudioClip ());
			yield return waitShort;
			yield return playAudioClip (StatementExtension.getAudioClip (StatementName.CanBeWritten));
			yield return waitMiddle;
			yield return playAudioClip (StatementExtension.getAudioClip (StatementName.StampLettersOnScreen));
		}

		protected override IEnumerator hookWrongAnswer ()
		{
			triggeredCard.animator.playAnimation (ComponentAnimation.Error);
			yield return playAudioClip (wrongAnswerClip);
		}
		#endregion

		#region utility functions
		/// <summary>
		/// Cards of other types are filtered out, and nothing is raised when no listener is
		/// attached.
		/// </summary>
		protected virtual void triggerOnClickCard (PieceReadClickableCard _card)
		{
			if (_card is DifferentGraphemesForSameSoundCard)
				if (onClickCard != null)
					onClickCard (_card as DifferentGraphemesForSameSoundCard);
		}

		protected virtual void triggerOnPieceRead (PieceReadClickableCard _card, Piece _piece)
		{
			if (_card is DifferentGraphemesForSameSoundCard)
				if (onPieceRead != null)
					onPieceRead (_card as DifferentGraphemesForSameSoundCard, _piece);
		}
		#endregion
	}
}

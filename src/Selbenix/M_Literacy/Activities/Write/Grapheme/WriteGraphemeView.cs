/*
 * Shows a word as a row of grapheme cards with one active card, whose grapheme the child must
 * stamp. On init it picks the spoken instruction from where the grapheme sits in the word, then
 * prepares the cards and plays it. Only the active card is stored as triggeredCard and put in the
 * Active state. When the word is found, that card's handlers are removed before the shared success
 * sequence plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.Grapheme
{
	public class WriteGraphemeView : WriteView
	{
		#region Implementation ActivityView

		public override ActivityPrefabType prefabType
		{
			get
			{
				return ActivityPrefabType.WriteGrapheme;
			}
		}

		private StatementName statement { get; set; }

		/// <summary>
		/// First and Last pick their own instruction; every other value, including Middle, None or
		/// combined flags, falls back to the missing-sound instruction.
		/// </summary>
		protected override IEnumerator hookOnModelInit()
		{
			switch (this.model.positions)
			{
				case GraphemePositions.First:
					this.statement = StatementName.StampBeginningSound;
					break;

				case GraphemePositions.Last:
					this.statement = StatementName.StampEndingSound;
					break;

				default:
					this.statement = StatementName.StampMissingSound;
					break;
			}

			// The base prepares the cards and illustration, so the statement set above is only
			// played once the display is ready.
			yield return base.hookOnModelInit();

			yield return playStatement(LocalizationManagerType.mainLanguage);
			yield return waitShort;
		}

		/// <summary>
		/// Detaching the handlers first stops further clicks or stamps on the finished card while
		/// the success clips play.
		/// </summary>
		protected override IEnumerator hookOnModelUpdate()
		{
			this.triggeredCard.onClick -= triggerOnClickCard;
			this.triggeredCard.onPieceRead -= triggerOnPieceReadCard;
			this.triggeredCard.changeState(WriteCardState.Normal);
			this.triggeredCard.displayGraphemeToFind(false);

			yield return base.hookOnModelUpdate();
		}

		#endregion // End Implementation ActivityView

		#region Statement Methods

		protected override IEnumerator playStatement(LocalizationManagerType _languageType)
		{
			yield return this.playAudioClip(this.statement.getAudioClip(_languageType), 1f);
		}

		#endregion // End Statement Methods

		#region Implementation WriteView

		/// <summary>
		/// Unlike the base version, this one attaches handlers to every card, hidden ones included,
		/// and marks one card as the target.
		/// </summary>
		protected override void initWriteCards()
		{
			this.nbCardsActive = 0;
			// Position of the grapheme to find inside the word; the card with this index becomes
			// the active one.
			indexCardActive = model.wordToFind.word.graphemes.indexOfIgnoreCase(model.wordToFind.grapheme);

			int nbWriteCards = model.wordToFind.word.graphemes.Count();
			for (int ii = 0, max = this.cards.Count(); ii < max; ii++)
			{
				WriteCard writeCard = this.cards.ElementAt(ii);
				writeCard.onClick += triggerOnClickCard;
				writeCard.onPieceRead += triggerOnPieceReadCard;

				if (ii < nbWriteCards)
				{
					string grapheme = model.wordToFind.word.graphemes.ElementAt(ii);
					ElementToFind cardElement = new ElementToFind
					{
						word = model.wordToFind.word,
						grapheme = grapheme,
						phonemeSound = model.wordToFind.word.phonemeSounds.ElementAt(ii),
						found = false
					};

					// The sprite is chosen by grapheme length: a one-letter grapheme uses
					// spritesCard[0], a two-letter one spritesCard[1].
					writeCard.init(ii, cardElement, spritesCard.ElementAt(grapheme.Count() - 1));

					// Cards other than the target show no grapheme to find and stay Normal.
					if (ii != indexCardActive)
					{
						writeCard.displayGraphemeToFind(false);
						writeCard.changeState(WriteCardState.Normal);
					}
					else
					{
						this.triggeredCard = writeCard;
						this.triggeredCard.changeState(WriteCardState.Active);
					}

					writeCard.gameObject.SetActive(true);
					this.nbCardsActive++;
				}
				else
				{
					// Cards beyond the word's grapheme count are hidden and not counted in
					// nbCardsActive.
					writeCard.gameObject.SetActive(false);
				}
			}
		}
		#endregion // End Implementation WriteView
	}
}

/*
 * Drives an I-spy round on a fixed set of six clickable word cards. At model init, each word to
 * find is bound to one card in order, and the remaining cards are hidden. Card clicks and piece
 * reads are relayed outward through onClickCard and onPieceRead. The update, wrong-answer and help
 * hooks all act on triggeredCard, so it must be set before they run. On a good answer the card is
 * unsubscribed and stamped with the validated sprite, and its phoneme and word are spoken. Setup
 * plays the full statement only the first time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.ISpy
{
	public class ISpyView : ActivityView
	{
		public ISpyView() { }

		[Header("ISpy Components")]
		[SerializeField] private List<WordPieceReadClickableCard> _cards;
		[SerializeField] private Sprite _spriteCardValidated;

		#region Properties

		protected IEnumerable<WordPieceReadClickableCard> cards
		{
			get
			{
				return _cards;
			}
		}

		protected Sprite spriteCardValidated
		{
			get
			{
				return _spriteCardValidated;
			}
		}

		#endregion

		public override ActivityPrefabType prefabType
		{
			get
			{
				return ActivityPrefabType.ISpy;
			}
		}

        public ISpyModel model
		{
			get; private set;
		}

		public WordPieceReadClickableCard triggeredCard
		{
			get; set;
		}

		protected IEnumerable<AudioClip> audioStatements
		{
			get; private set;
		}

		protected StatementName iSpyStatement1
		{
			get; set;
		}

		#region Events

		public event Action<WordPieceReadClickableCard, Piece> onPieceRead;
		public event Action<WordPieceReadClickableCard> onClickCard;

		#endregion
        
		#region Private Methods

		protected bool firstSetUp
		{
			get; set;
		}
		
		#endregion

		protected override void hookInitView()
		{
			// The layout relies on exactly six cards; any other count fails initialisation with
			// MissingComponentException.
			if (cards.Count() != 6)
				throw new MissingComponentException("Expecting 6 Cards !");

			// Makes the first hookSetUp play the full statement instead of the shorter follow-up
			// prompt.
			firstSetUp = true;
			model = this.activityModel as ISpyModel;
		}

		protected override IEnumerator hookOnModelInit()
		{
			// Graphemes sought at the start of words get the "beginning" statement; any other
			// position set gets the "containing" one.
			iSpyStatement1 = model.positions.hasFlag(GraphemePositions.First) ? StatementName.ISpyWordsBeginning : StatementName.ISpyWordsContaining;
			IEnumerable<ElementToFind> words = model.wordsToFind;
			int nbWords = words.Count();
			int i = 0;
			// Cards are filled in order: with 4 words, cards 0 to 3 are bound and shown and cards
			// 4 and 5 are hidden. Words beyond the sixth are never shown.
			foreach (WordPieceReadClickableCard card in cards)
			{
				if (i < nbWords)
				{
					card.init(words.ElementAt(i), model.displayIllustration);
					card.onClick += triggerOnClickCard;
					card.onPieceRead += triggerOnPieceRead;
					card.gameObject.SetActive(true);
				}
				else
				{
					card.gameObject.SetActive(false);
				}
				i++;
			}
			yield return null;
		}

		protected override IEnumerator hookOnModelUpdate()
		{
			// Unsubscribing first means further clicks or stamps on the validated card are no
			// longer relayed.
			triggeredCard.onClick -= triggerOnClickCard;
			triggeredCard.onPieceRead -= triggerOnPieceRead;

			triggeredCard.validate(spriteCardValidated);

			triggeredCard.animator.playAnimation(ComponentAnimation.Shake);
			yield return playAudioClip(StatementName.YesYouHear.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(triggeredCard.element.phonemeSound.getPhonemeAudioClip());
			yield return waitShort;

			triggeredCard.animator.playAnimation(ComponentAnimation.Rotate);
			yield return playAudioClip(StatementName.InInstruction.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(WordExtension.getAudioClip(triggeredCard.element.word));
			yield return waitShort;
		}

		protected override IEnumerator hookSetUp() 
		{
			// On later set-ups, the prompt is replayed only while the model still seeks a grapheme
			// different from the one just found.
			if(firstSetUp)
			{
				firstSetUp = false;
				yield return hookStatement(LocalizationManagerType.mainLanguage);
			}
			else if(model.graphemeToFind != model.foundGrapheme)
			{
				yield return playAudioClip(StatementName.AndNowDoTheSame.getAudioClip(), 1);
				yield return waitShort;
				yield return playAudioClip(model.graphemeToFind.phonemeSound.getPhonemeAudioClip());
			}
		}

		protected override IEnumerator hookWrongAnswer()
		{
			triggeredCard.animator.playAnimation(ComponentAnimation.Error);
			yield return playAudioClip(wrongAnswerClip, 1);
			yield return waitShort;

			yield return playAudioClip(StatementName.ThisIsSad.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(triggeredCard.element.word.getAudioClip());
			yield return waitShort;
			yield return playAudioClip(StatementName.YouNeed.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(triggeredCard.element.phonemeSound.getPhonemeAudioClip());
			yield return waitShort;
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			// The phoneme clip is fetched once and played twice, around the stamping instruction.
			AudioClip phoneme = model.graphemeToFind.phonemeSound.getPhonemeAudioClip();
			yield return playAudioClip(iSpyStatement1.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(phoneme);
			yield return waitShort;
			yield return playAudioClip(StatementName.StampThemWithWooden.getAudioClip(), 1);
			yield return waitShort;
			yield return playAudioClip(phoneme);
		}

		/// <summary>
		/// Help replays the wrong-answer feedback on triggeredCard, so that card must be set here
		/// too.
		/// </summary>
		protected override IEnumerator hookHelp()
		{
			yield return  StartCoroutine(hookWrongAnswer());
		}

		#region Internal Events

		/// <summary>
		/// Only WordPieceReadClickableCard instances are forwarded, cast to that type; other card
		/// types, and calls with no subscriber, are ignored.
		/// </summary>
		protected virtual void triggerOnClickCard(PieceReadClickableCard _card)
		{
			if(_card is WordPieceReadClickableCard && onClickCard != null)
				onClickCard(_card as WordPieceReadClickableCard);
		}

		protected virtual void triggerOnPieceRead(PieceReadClickableCard _card, Piece _piece)
		{
			if(_card is WordPieceReadClickableCard && onPieceRead != null)
				onPieceRead(_card as WordPieceReadClickableCard, _piece);
		}



		#endregion
	}
}

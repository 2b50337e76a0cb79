/*
 * Base view for writing activities: a word illustration above a row of cards, one per grapheme of
 * the word to find. initWriteCards sizes and fills the cards, and prepareActivityDisplay also sets
 * the illustration. Card events are relayed as onClickCard and onPieceRead for the controller. The
 * hooks play the spoken sequences: the word on setup, the Yes statement and illustrations on
 * success, and the stamped grapheme followed by the word and its phonemes on a wrong answer or
 * help. triggeredCard and stampedGrapheme must be set before a wrong answer is shown, since
 * displayStampedGrapheme reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using Selbenix.M_Literacy;

namespace Selbenix.M_Literacy.Activities.Write
{
	public abstract class WriteView : ActivityView
	{
		#region Components

		[Header("Word Component")]
		[SerializeField]
		private NorvovelImage _imgWord;

		[Header("Card Components")]
		[SerializeField]
		private List<WriteCard> _cards;

		[SerializeField]
		private List<Sprite> _spritesCard;

		protected NorvovelImage imgWord
		{
			get
			{
				return (_imgWord);
			}
		}

		protected IEnumerable<WriteCard> cards
		{
			get
			{
				return (_cards);
			}
		}

		protected IEnumerable<Sprite> spritesCard
		{
			get
			{
				return (_spritesCard);
			}
		}

		#endregion // End Components

		#region Variables

		/// <summary>
		/// Number of cards shown for the current word, rebuilt by initWriteCards and used by
		/// subclasses to loop over the shown cards only.
		/// </summary>
		protected int nbCardsActive;
		/// <summary>
		/// True from hookInitView until the first hookSetUp ends. hookOnModelInit has already
		/// prepared the display by then, so the first setup skips preparing it again.
		/// </summary>
		protected bool firstSetUp;

		public ActivityWordModel model { get; private set; }

		public int indexCardActive { get; set; }

		/// <summary>
		/// Written by the controller when a piece is stamped and read when the stamped grapheme is
		/// displayed.
		/// </summary>
		public WriteCard triggeredCard { get; set; }

		public string stampedGrapheme { get; set; }

		protected abstract IEnumerator playStatement(LocalizationManagerType _languageType);

		#endregion // End Variables

		#region Events

		public event Action<WriteCard> onClickCard;
		public event Action onClickWord;
		public event Action<WriteCard, Piece> onPieceRead;

		#endregion // End Events

		#region Implementation ActivityView

		protected override void hookInitView()
		{
			this.model = this.activityModel as ActivityWordModel;
			this.firstSetUp = true;
		}

		protected override void hookOnDestroy()
		{
			// Handlers are removed from every card, including ones that were never attached; in
			// C#, removing an absent handler does nothing.
			for (int ii = 0, max = cards.Count(); ii < max; ii++)
			{
				WriteCard card = cards.ElementAt(ii);
				card.onClick -= triggerOnClickCard;
				card.onPieceRead -= triggerOnPieceReadCard;
			}
		}

		protected override IEnumerator hookOnModelInit()
		{
			this.prepareActivityDisplay();

			yield return null;
		}

		/// <summary>
		/// Each illustration of the found word stays for waitLong, and the sequence ends with
		/// waitMiddle.
		/// </summary>
		protected override IEnumerator hookOnModelUpdate()
		{
			yield return playAudioClip(StatementName.Yes.getAudioClip(LocalizationManagerType.mainLanguage), 1f);
			yield return waitShort;

			yield return playAudioClip(model.foundWord.word.getAudioClip(), 1f);
			yield return waitShort;

			for (int ii = 0; ii < model.foundWord.word.images.Count(); ii++)
			{
				this.imgWord.setSprite(model.foundWord.word.getIllustration(ii));
				yield return waitLong;
			}

			yield return waitMiddle;
		}

		/// <summary>
		/// Later setups rebuild the cards for the new word before the active card is highlighted;
		/// the first setup relies on hookOnModelInit.
		/// </summary>
		protected override IEnumerator hookSetUp()
		{
			if(!this.firstSetUp)
			{
				this.prepareActivityDisplay();
			}

			cards.ElementAt(this.indexCardActive).changeState(WriteCardState.Active);

			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
			yield return waitShort;

			this.firstSetUp = false;
		}

		protected override IEnumerator hookWrongAnswer()
		{
			cards.ElementAt(indexCardActive).changeGrapheme(string.Empty);
			yield return displayStampedGrapheme();

			yield return readWordAndPhonemes();
		}

		/// <summary>
		/// Like a wrong answer, but the grapheme to find stays visible on the active card while the
		/// word and phonemes are read, and the card is cleared afterwards.
		/// </summary>
		protected override IEnumerator hookHelp()
		{
			cards.ElementAt(indexCardActive).changeGrapheme(string.Empty);
			yield return displayStampedGrapheme();

			WriteCard card = cards.ElementAt(indexCardActive);

			card.displayGraphemeToFind(true);
			yield return readWordAndPhonemes();

			card.changeGrapheme(string.Empty);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playStatement(_languageType);
			yield return waitShort;

			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
			yield return waitShort;
		}

		#endregion // End Implementation ActivityView

		#region Trigger Methods

		/// <summary>
		/// Clicks from cards that are not write cards, or made while nobody listens, are dropped.
		/// </summary>
		protected void triggerOnClickCard(PieceReadClickableCard _card)
		{
			if(_card is WriteCard && this.onClickCard != null)
			{
				this.onClickCard(_card as WriteCard);
			}
		}

		protected void triggerOnPieceReadCard(PieceReadClickableCard _card, Piece _piece)
		{
			if (_card is WriteCard && this.onPieceRead != null)
			{
				this.onPieceRead(_card as WriteCard, _piece);
			}
		}

		public void triggerOnClickWord()
		{
			if (this.onClickWord != null)
			{
				this.onClickWord();
			}
		}

		#endregion // End Trigger Methods

		#region Methods

		/// <summary>
		/// Cards up to the word's grapheme count are filled and shown, and the rest are hidden; a
		/// word with more graphemes than cards shows only as many as there are cards. Handlers are
		/// attached on each call.
		/// </summary>
		protected virtual void initWriteCards()
		{
			indexCardActive = 0;
			nbCardsActive = 0;

			int nbWriteCards = model.wordToFind.word.graphemes.Count();
			for (int ii = 0, max = cards.Count(); ii < max; ii++)
			{
				WriteCard writeCard = cards.ElementAt(ii);
				if (ii < nbWriteCards)
				{
					nbCardsActive++;
					string grapheme = model.wordToFind.word.graphemes.ElementAt(ii);
					ElementToFind cardElement = new ElementToFind
					{
						word = model.wordToFind.word,
						grapheme = grapheme,
						phonemeSound = model.wordToFind.word.phonemeSounds.ElementAt(ii),
						found = false
					};

					writeCard.onClick += triggerOnClickCard;
					writeCard.onPieceRead += triggerOnPieceReadCard;
					// The sprite index is the grapheme length minus one, so a three-letter
					// grapheme uses spritesCard[2].
					writeCard.init(ii, cardElement, spritesCard.ElementAt(grapheme.Count() - 1));

					writeCard.gameObject.SetActive(true);
				}
				else
				{
					writeCard.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Shows the stamped grapheme on the card that received it during the wrong-answer clip,
		/// then clears it.
		/// </summary>
		protected virtual IEnumerator displayStampedGrapheme()
		{
			triggeredCard.changeGrapheme(stampedGrapheme);
			triggeredCard.animator.playAnimation(ComponentAnimation.Error);
			yield return playAudioClip(this.wrongAnswerClip, 1f);
			yield return waitShort;

			triggeredCard.changeGrapheme(string.Empty);
		}

		protected virtual IEnumerator readWordAndPhonemes()
		{
			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
			yield return waitMiddle;

			// Every phoneme of the word is played in order, each followed by a short wait.
			foreach (string phonemeSound in model.wordToFind.word.phonemeSounds)
			{
				yield return playAudioClip(phonemeSound.getPhonemeAudioClip(), 1f);
				yield return waitShort;
			}
		}

		protected virtual void prepareActivityDisplay()
		{
			initWriteCards();

			this.imgWord.setSprite(model.wordToFind.word.getIllustration(0));
		}

		/// <summary>
		/// Started without keeping the coroutine, so a second click starts another playback
		/// alongside the first.
		/// </summary>
		public void playOnClickWord()
		{
			StartCoroutine(hookOnClickWord());
		}

		protected virtual IEnumerator hookOnClickWord()
		{
			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
		}

		/// <summary>
		/// If a wrong answer is interrupted, displayStampedGrapheme never reaches its final clear,
		/// so the stamped grapheme is cleared here instead.
		/// </summary>
		protected override void hookStopCoroutines()
		{
			if (this.isWrongAnswerPlaying)
			{
				triggeredCard.changeGrapheme(string.Empty);
			}
		}

		#endregion // End Methods
	}
}

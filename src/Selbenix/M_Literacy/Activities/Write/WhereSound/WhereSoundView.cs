/*
 * Runs the sound-placement activity, in which the child stamps a heard sound into the right card
 * of a word. While the activity waits for input, a looping coroutine highlights each shown card in
 * turn. Setup, help, statement, wrong-answer and word-click hooks restart that loop, and
 * stopLooping ends it and returns every shown card to Normal. On success it stops the loop,
 * detaches input from the shown cards, plays the found sound and then the shared success sequence.
 * The end statement names the stamp instruction, the target phoneme and the box instruction in
 * that order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using Selbenix.M_Literacy;

namespace Selbenix.M_Literacy.Activities.Write.WhereSound
{
	public class WhereSoundView : WriteView
	{
		#region Attributes

		/// <summary>
		/// Handle of the running highlight loop; null when no loop runs, so stopLooping can tell
		/// whether there is anything to stop.
		/// </summary>
		private Coroutine animationLoopCoroutine;

		#endregion // End Attributes

		#region Implementation ActivityView

		public override ActivityPrefabType prefabType
		{
			get
			{
				return (ActivityPrefabType.WhereSound);
			}
		}

		protected override IEnumerator hookOnModelInit()
		{
			yield return base.hookOnModelInit();

			yield return playStatement(LocalizationManagerType.mainLanguage);
		}

		/// <summary>
		/// The loop is stopped before the cards are reset, otherwise it could switch a card back to
		/// Active after it was set to Normal.
		/// </summary>
		protected override IEnumerator hookOnModelUpdate()
		{
			stopLooping();
			for (int ii = 0; ii < nbCardsActive; ii++)
			{
				WriteCard card = cards.ElementAt(ii);
				card.onClick -= triggerOnClickCard;
				card.onPieceRead -= triggerOnPieceReadCard;
				card.changeState(WriteCardState.Normal);
				card.displayGraphemeToFind(false);
			}

			yield return playAudioClip(model.foundWord.phonemeSound.getPhonemeAudioClip(), 1f);
			yield return waitShort;

			yield return base.hookOnModelUpdate();
		}

		/// <summary>
		/// The base setup may call initWriteCards, which resets indexCardActive to 0, so the target
		/// index is recomputed from the grapheme to find after it.
		/// </summary>
		protected override IEnumerator hookSetUp()
		{
			triggerInfiniteAnimationLoop();

			yield return base.hookSetUp();

			indexCardActive = model.wordToFind.word.graphemes.indexOfIgnoreCase(model.wordToFind.grapheme);

			yield return playEndStatement(LocalizationManagerType.mainLanguage);
		}

		/// <summary>
		/// Unlike the base, only the target phoneme is replayed after the word, not every phoneme
		/// of the word.
		/// </summary>
		protected override IEnumerator hookWrongAnswer()
		{
			triggerInfiniteAnimationLoop();

			cards.ElementAt(indexCardActive).changeGrapheme(string.Empty);
			yield return displayStampedGrapheme();

			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
			yield return waitMiddle;

			yield return playAudioClip(model.wordToFind.phonemeSound.getPhonemeAudioClip(), 1f);
		}

		protected override IEnumerator hookHelp()
		{
			triggerInfiniteAnimationLoop();

			yield return base.hookHelp();
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			triggerInfiniteAnimationLoop();

			yield return playEndStatement(_languageType);
		}

		#endregion // End Implementation ActivityView

		#region Statement Methods

		protected override IEnumerator playStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(StatementName.LetsPracticeWordSounds.getAudioClip(_languageType), 1f);
			yield return waitShort;
		}

		/// <summary>
		/// Plays the stamp instruction, the phoneme to place, then the box instruction, each
		/// followed by a short wait.
		/// </summary>
		protected virtual IEnumerator playEndStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(StatementName.StampSound.getAudioClip(_languageType), 1f);
			yield return waitShort;

			yield return playAudioClip(model.wordToFind.phonemeSound.getPhonemeAudioClip(), 1f);
			yield return waitShort;

			yield return playAudioClip(StatementName.InRightBox.getAudioClip(_languageType), 1f);
			yield return waitShort;
		}

		#endregion // End Statement Methods

		#region Animations Methods

		/// <summary>
		/// Stopping first means at most one loop runs at a time, since every hook that calls this
		/// would otherwise stack loops.
		/// </summary>
		public void triggerInfiniteAnimationLoop()
		{
			stopLooping();
			this.animationLoopCoroutine = StartCoroutine(this.infiniteAnimationLoop());
		}

		/// <summary>
		/// Cycles over the shown cards by index modulo nbCardsActive: with 3 cards it goes 0, 1, 2,
		/// 0, each Active for waitLong. It expects at least one shown card and only ends through
		/// StopCoroutine.
		/// </summary>
		protected virtual IEnumerator infiniteAnimationLoop()
		{
			for (int ii = 0; true; ii = (ii + 1) % nbCardsActive)
			{
				cards.ElementAt(ii).changeState(WriteCardState.Active);
				yield return waitLong;

				cards.ElementAt(ii).changeState(WriteCardState.Normal);
			}
		}

		/// <summary>
		/// Resetting all shown cards covers the card that was Active when the coroutine was stopped
		/// mid-wait.
		/// </summary>
		protected virtual void stopLooping()
		{
			if (this.animationLoopCoroutine != null)
			{
				StopCoroutine(this.animationLoopCoroutine);
				this.animationLoopCoroutine = null;
			}
			for (int ii = 0; ii < nbCardsActive; ii++)
			{
				cards.ElementAt(ii).changeState(WriteCardState.Normal);
			}
		}

		/// <summary>
		/// Stops the loop as well, so stopping coroutines never leaves a card highlighted.
		/// </summary>
		protected override void hookStopCoroutines()
		{
			stopLooping();

			base.hookStopCoroutines();
		}

		protected override IEnumerator hookOnClickWord()
		{
			triggerInfiniteAnimationLoop();

			yield return base.hookOnClickWord();
		}

		#endregion // End Animations Methods
	}
}

using System.Collections;
using System.Linq;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.WhereSound.JalbeVel
{
	/// <summary>
	/// OVERRIDE -> WhereSoundView
	/// </summary>
	public class WhereSoundKKView : WhereSoundView
	{
		protected override IEnumerator hookOnModelUpdate()
		{
			stopLooping();
            
			// First change card transparency back
			for (int i = 0; i < nbCardsActive; i++)
			{
				// Reset all cards
				var card = cards.ElementAt(i);
				card.onClick -= triggerOnClickCard;
				card.onPieceRead -= triggerOnPieceReadCard;
				card.changeState(WriteCardState.Normal);
				card.displayGraphemeToFind();
			}

			// Play sound of word to find
			yield return playAudioClip(model.foundWord.phonemeSound.getPhonemeAudioClip(false));
			yield return waitShort;

			// "Yes"
			yield return playAudioClip(ouiClip);
			yield return waitShort;

			// Play complete word
			yield return playAudioClip(model.foundWord.word.getAudioClip());
			yield return waitShort;

			for (int i = 0, max = model.foundWord.word.images.Count(); i < max; i++)
			{
				// Display Image
				imgWord.setSprite(model.foundWord.word.getIllustration(i));
				yield return waitLong;
			}

			yield return waitMiddle;
		}
		
		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			triggerInfiniteAnimationLoop();

			// Play statement in which we have to click on grapheme
			yield return playStatement(_languageType);
			yield return waitShort;
			// Play the word to find
			yield return playAudioClip(model.wordToFind.word.getAudioClip(), 1f);
			yield return waitShort;
			// Play statement in which we have to stamp something
			yield return playEndStatement(_languageType);
		}

		protected override IEnumerator playStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(StatementName.ListenToTheWord.getAudioClip(LocalizationManagerType.mainLanguage), 1f);
		}

		protected override IEnumerator playEndStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(StatementName.StampSoundInRightPlace.getAudioClip(LocalizationManagerType.mainLanguage), 1f);
			yield return waitShort;
			yield return playAudioClip(model.wordToFind.phonemeSound.getPhonemeAudioClip(false));
			yield return waitShort;
		}

		/// <summary>
		/// Plays feedback when answer is wrong and grapheme is not good in all cases
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator displayStampedGrapheme()
		{
			// Display the stamped grapheme
			triggeredCard.changeGrapheme(stampedGrapheme, 1f);
			// Play error animation
			triggeredCard.playAnimation(ComponentAnimation.ErrorKK);

			yield return playAudioClip(wrongAnswerClip, 1f);
			yield return waitShort;
			
			// Error animation goes empty card -> grapheme -> animation error
			// Thats why here we display grapheme empty
			triggeredCard.changeGrapheme(string.Empty, 1f);
		}

		/// <summary>
		/// Plays sound in which we have to find the signal
		/// </summary>
		protected override IEnumerator hookOnClickWord()
		{
			yield return base.hookOnClickWord();
			yield return waitShort;
			triggerPlayAudioClip(LiteracyUtility.getPhonemeSoundOfGrapheme(model.wordToFind.grapheme).getPhonemeAudioClip(false));
		}
	} 
}

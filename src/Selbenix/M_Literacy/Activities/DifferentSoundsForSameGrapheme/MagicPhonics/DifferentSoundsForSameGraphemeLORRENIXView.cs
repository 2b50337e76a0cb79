/*
 * Introduces the grapheme with its two sounds before the cards appear. hookOnModelInit plays the
 * introduction, then reveals each active card in turn, initializes its position and reads its
 * word. Only after every card is shown does it let the cards follow the finger and switch the
 * layout off. The introduction uses the first two illustrated words: for each, it finds the
 * grapheme's index in the word's graphemes, plays the phoneme sound at that index and shows the
 * matching image. Outside zh_CN it speaks the "you know these letters" script; zh_CN uses five
 * numbered sentence clips instead.
 */
using System.Collections;
using UnityEngine;

using System.Linq;

using Selbenix.M_Localization.Core;
using Selbenix.M_Localization;


namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme.MagicPhonics
{
    public class DifferentSoundsForSameGraphemeLORRENIXView : DifferentSoundsForSameGraphemeView
	{
		/// <summary>
		/// Repeated statements come from hookStatement, which only asks to place each word under
		/// its sound.
		/// </summary>
		protected override IEnumerator hookOnModelInit ()
		{
			initVar ();
			text.enabled = true;

			yield return hookModelInitStatement ();

			for (int i = 0; i < nbCardsActive; i++)
			{
				DifferentSoundsForSameGraphemeCard card = cards.ElementAt (i);

				card.displayCard (true);
				card.draggable.initLocalPosition ();

				yield return playAudioClip (card.element.word.getAudioClip ());
				yield return waitShort;
			}

			for (int i = 0; i < nbCardsActive; i++)
				cards.ElementAt (i).hasToFollowFinger (true);
			layout.enabled = false;
		}
		
		/// <summary>
		/// Needs at least two illustrated words and two images, or ElementAt throws.
		/// </summary>
		protected IEnumerator hookModelInitStatement ()
		{
			if (LocalizationManager.mainLanguage != LanguageCode.zh_CN)
			{
				yield return playAudioClip (StatementName.YouKnowTheseLetters.getAudioClip ());
				yield return waitShort;
				yield return playAudioClip (StatementName.TheyMakeTheSound.getAudioClip ());
				yield return waitShort;

				Word firstWord = model.illustratedWords.ElementAt (0);
                // Example: if the grapheme sits at index 2 of the first word's graphemes,
                // phonemeSounds element 2 is played; an index of -1 makes ElementAt throw.
                yield return playAudioClip (firstWord.phonemeSounds.ElementAt (firstWord.graphemes.indexOfIgnoreCase (model.grapheme)).getPhonemeAudioClip ());
                yield return waitShort;
                yield return playAudioClip (StatementName.AsIn.getAudioClip ());
                images.ElementAt (0).gameObject.SetActive (true);
				yield return waitShort;
				yield return playAudioClip (firstWord.getAudioClip ());
				yield return waitMiddle;

				yield return playAudioClip (StatementName.ButTheyCanAlsoMakeSound.getAudioClip ());
				yield return waitShort;

				Word secondWord = model.illustratedWords.ElementAt (1);
				yield return playAudioClip (secondWord.phonemeSounds.ElementAt (secondWord.graphemes.indexOfIgnoreCase (model.grapheme)).getPhonemeAudioClip ());
				yield return waitShort;
				yield return playAudioClip (StatementName.AsIn.getAudioClip ());
				images.ElementAt (1).gameObject.SetActive (true);
				yield return waitShort;
				yield return playAudioClip (secondWord.getAudioClip ());
			}
			else
			{
				yield return playAudioClip (StatementName.SameLettersDifferentSounds1.getAudioClip ());
				yield return waitShort;

				Word firstWord = model.illustratedWords.ElementAt (0);
				images.ElementAt (0).gameObject.SetActive (true);
				yield return waitShort;
				yield return playAudioClip (firstWord.getAudioClip ());
				yield return waitMiddle;

				yield return playAudioClip (StatementName.SameLettersDifferentSounds2.getAudioClip ());
				yield return waitShort;
				yield return playAudioClip (firstWord.phonemeSounds.ElementAt (firstWord.graphemes.indexOfIgnoreCase (model.grapheme)).getPhonemeAudioClip ());
				yield return waitShort;
				yield return playAudioClip (StatementName.SameLettersDifferentSounds3.getAudioClip ());

				Word secondWord = model.illustratedWords.ElementAt (1);
				images.ElementAt (1).gameObject.SetActive (true);
				yield return waitShort;
				yield return playAudioClip (secondWord.getAudioClip ());
				yield return waitMiddle;

				yield return playAudioClip (StatementName.SameLettersDifferentSounds4.getAudioClip ());
				yield return waitShort;
				yield return playAudioClip (secondWord.phonemeSounds.ElementAt (secondWord.graphemes.indexOfIgnoreCase (model.grapheme)).getPhonemeAudioClip ());
				yield return waitMiddle;
				yield return playAudioClip (StatementName.SameLettersDifferentSounds5.getAudioClip ());
			}

			// Both language branches end with the same placing instruction.
			yield return waitMiddle;
			yield return playAudioClip (StatementName.NowPlaceWordUnderCorrespondingSound.getAudioClip ());
			yield return waitShort;
		}

		protected override IEnumerator hookStatement (LocalizationManagerType _languageType)
		{
			yield return playAudioClip (StatementName.NowPlaceWordUnderCorrespondingSound.getAudioClip (_languageType));
			yield return waitShort;
		}
    }
}

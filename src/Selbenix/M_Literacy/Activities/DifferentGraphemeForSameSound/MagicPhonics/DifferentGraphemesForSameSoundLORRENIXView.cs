/*
 * Statement for the same-sound view that uses clips for the given language and skips the opening
 * "the sound" clip when that language is zh_CN.
 */
using System.Collections;
using UnityEngine;

using System.Linq;

using Selbenix.M_Localization.Core;
using Selbenix.M_Localization;

namespace Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound.MagicPhonics
{
    public class DifferentGraphemesForSameSoundLORRENIXView : DifferentGraphemesForSameSoundView
    {
		protected override IEnumerator hookStatement (LocalizationManagerType _languageType)
		{
			if (LocalizationManager.GetLanguageCodeFromType (_languageType) != LanguageCode.zh_CN)
				yield return playAudioClip (StatementName.TheSound.getAudioClip (_languageType));
			// This short wait still runs when the opening clip is skipped.
			yield return waitShort;
			yield return playAudioClip (model.graphemesToFind.ElementAt (0).grapheme.getGraphemeAudioClip ());
			yield return waitShort;
			yield return playAudioClip (StatementName.CanBeWritten.getAudioClip (_languageType));
			yield return waitMiddle;
			yield return playAudioClip (StatementName.StampLettersOnScreen.getAudioClip (_languageType));
		}
    }
}

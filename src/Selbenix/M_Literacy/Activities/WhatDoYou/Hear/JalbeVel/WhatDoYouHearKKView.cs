/*
 * Variant of the hear view that caches its two statement clips at init and plays them as soon as
 * the model is initialised. A wrong answer briefly shows the stamped grapheme with the ErrorKK
 * animation. It then clears the grapheme and replays the target grapheme's sound with the teacher
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.Hear.JalbeVel
{
	public class WhatDoYouHearKKView : WhatDoYouHearView
	{
		protected Dictionary<StatementName,AudioClip> statements;
		public WhatDoYouHearKKView()
		{
		}

		protected override void hookInitView()
		{
			base.hookInitView();
			// Clips are cached after the base init; hookStatement looks both up by key, so both
			// entries must be present.
			statements = new Dictionary<StatementName, AudioClip>{
				{StatementName.WhatDoYouHear, StatementName.WhatDoYouHear.getAudioClip()},
				{StatementName.StampTheLetter, StatementName.StampTheLetter.getAudioClip()},
			};
		}

			protected override IEnumerator hookOnModelInit()
		{
			yield return hookStatement(LocalizationManagerType.mainLanguage);
		}

		protected override IEnumerator hookWrongAnswer()
		{
			card.changeGrapheme(stampedGrapheme);
			card.playAnimation(ComponentAnimation.ErrorKK);
			yield return playAudioClip(wrongAnswerClip, 1);
			card.changeGrapheme(string.Empty);
			AudioClip audioPhoneme = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			yield return waitShort;
			yield return playTeacherAnimation(audioPhoneme);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(statements[StatementName.WhatDoYouHear]);
			yield return waitShort;
			yield return playAudioClip(statements[StatementName.StampTheLetter]);
			yield return waitShort;
		}
	}
}

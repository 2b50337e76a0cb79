using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Literacy.Activities.WhatIs;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatIs.JalbeVel
{
	/// <summary>
	/// OVERRIDE -> WhatIsView
	/// </summary>
    public class WhatIsKKView : WhatIsView
    {
		/// <summary>
		/// The statements that will be played
		/// Enum is the statement categories
		/// </summary>
		protected Dictionary<StatementName, AudioClip> statements;

		protected override void hookInitView()
		{
			base.hookInitView();
			statements = new Dictionary<StatementName, AudioClip>()
			{
				{ StatementName.TouchThePicture, StatementName.TouchThePicture.getAudioClip(LocalizationManagerType.mainLanguage) },
				{ StatementName.StampTheFirst, StatementName.StampTheFirst.getAudioClip(LocalizationManagerType.mainLanguage) },
			};
		}

		protected override IEnumerator hookOnModelInit()
		{
			// Play the only one statement, once. 
			yield return hookStatement(LocalizationManagerType.mainLanguage);
		}
		
		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(statements[StatementName.TouchThePicture], 1f);
			yield return waitShort;
			yield return playAudioClip(statements[StatementName.StampTheFirst], 1f);
			yield return waitShort;
		}
		
		protected override IEnumerator hookSetUp()
		{
			
			// Erase the stamped demo
			card.changeGrapheme(string.Empty, 1f);
			// Display the image of the word, without grapheme
			imgWord.setSprite(model.graphemeToFind.word.getIllustration());
			yield return null;
		}

		/// <summary>
		/// Plays feedback when answer is wrong
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator displayWrongAnswer()
		{
			// Display the stamped grapheme on card
			card.changeGrapheme(stampedGrapheme, 1f);
			// Play error animation on the card
			card.playAnimation(ComponentAnimation.ErrorKK);
			yield return playAudioClip(wrongAnswerClip, 1f);
			yield return waitShort;
			// Error animation goes empty card -> grapheme -> animation error
			// Thats why here we display grapheme empty
			card.changeGrapheme(string.Empty, 1f);
			yield return playAudioClip(model.graphemeToFind.word.getAudioClip(), 1f);
			yield return waitShort;
		}
	} 
}

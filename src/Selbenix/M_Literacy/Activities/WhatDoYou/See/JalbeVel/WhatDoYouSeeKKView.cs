using System;
using System.Collections;
using System.Collections.Generic;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.JalbeVel
{
	/// <summary>
	/// <para>This view is for JalbeVel brand</para>
	/// WhatDoYou.See -> WhatDoYouSee
	/// </summary>
    public class WhatDoYouSeeKKView : WhatDoYouSeeView
    {
		/// <summary>
		/// The statements that will be played
		/// Enum is the statement categories
		/// </summary>
		protected Dictionary<StatementName, AudioClip> statements;

		/// <summary>
		/// Triggered when user clicks on card
		/// </summary>
		public event Action onClickCard;

		protected override void hookInitView()
		{
			base.hookInitView();
			// Add a specific behaviour for the card click
			card.onClick += onCardClick;

			// Loads theses statements that we will play several times during the activity
			statements = new Dictionary<StatementName, AudioClip>()
			{
				{ StatementName.WhichLetterYouSee, StatementName.WhichLetterYouSee.getAudioClip(LocalizationManagerType.mainLanguage) },
				{ StatementName.StampTheLetter, StatementName.StampTheLetter.getAudioClip (LocalizationManagerType.mainLanguage) },
			};
		}

		/// <summary>
		/// Plays feedback when answer is wrong
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator hookWrongAnswer()
		{
			// Display the stamped grapheme on card
			card.changeGraphemeAndHideIt(stampedGrapheme, 1f);
			// Play error animation on the card
			card.playAnimation(ComponentAnimation.ErrorKK);

			yield return playAudioClip(wrongAnswerClip, 1f);
			yield return waitMiddle;

			// Display expected grapheme
			displayGraphemeToFind();
		}

		/// <summary>
		/// Triggered when user click card
		/// </summary>
		protected void onCardClick(PieceReadClickableCard _card)
		{
			if (onClickCard != null)
			{
				onClickCard.Invoke();
			}
		}

		protected override void hookOnDestroy()
		{
			base.hookOnDestroy();
			card.onClick -= onCardClick;
		}

		protected override IEnumerator hookOnModelInit()
		{
			// Play the only one statement, once. 
			yield return hookStatement(LocalizationManagerType.mainLanguage);
		}
		
		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(statements[StatementName.WhichLetterYouSee], 1f);
			yield return waitShort;
			yield return playAudioClip(statements[StatementName.StampTheLetter], 1f);
			yield return waitShort;
		}

		/// <summary>
		/// Called when user click on card
        /// Used for JalbeVel, the clueless letter
		/// </summary>
		public virtual void triggerOnClickCard()
		{
			// What Do You See activity is primary focused on LORRENIX brand, so it doesn't display the expected grapheme in the card
			// But sometimes, if user touches the card, it can be usefull to display it. 
			displayGraphemeToFind();
		}

		/// <summary>
		/// Display expected grapheme with high transparency
		/// </summary>
		protected override void displayGraphemeToFind()
		{
			card.changeGraphemeAndHideIt(model.graphemeToFind.grapheme, 0.6f);
		}
	} 
}

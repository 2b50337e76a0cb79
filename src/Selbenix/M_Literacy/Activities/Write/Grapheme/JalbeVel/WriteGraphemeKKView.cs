/*
 * Replaces the grapheme-writing view's spoken flow with two fixed instructions, loaded once in the
 * main language when the view is initialised. On init it prepares the cards and plays those two
 * instructions instead of the position-based statement. When the word is found it detaches input
 * from the finished card and then plays a confirmation clip, the word and each of its
 * illustrations. A wrong stamp is shown through the card's own ErrorKK animation rather than the
 * shared animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Write.Grapheme.JalbeVel
{
	public class WriteGraphemeKKView : WriteGraphemeView
	{
		#region Attributes

		/// <summary>
		/// Filled only in hookInitView; hookStatement indexes it directly, so it must run after
		/// initialisation or the lookup fails.
		/// </summary>
		protected Dictionary<StatementName, AudioClip> statements;

		#endregion // End Attributes

		#region Implemenation WriteGraphemeView

		protected override void hookInitView()
		{
			base.hookInitView();

			LocalizationManagerType language = LocalizationManagerType.mainLanguage;
			this.statements = new Dictionary<StatementName, AudioClip>
			{
				{StatementName.DoYouHearWhatMissing, StatementName.DoYouHearWhatMissing.getAudioClip(language)},
				{StatementName.StampTheLetter, StatementName.StampTheLetter.getAudioClip(language)}
			};
		}

		/// <summary>
		/// Does not call the base update, so the base's Yes statement is never played; ouiClip is
		/// played instead, followed by the same word and illustration sequence.
		/// </summary>
		protected override IEnumerator hookOnModelUpdate()
		{
			this.triggeredCard.onClick -= triggerOnClickCard;
			this.triggeredCard.onPieceRead -= triggerOnPieceReadCard;
			this.triggeredCard.changeState(WriteCardState.Normal);
			this.triggeredCard.displayGraphemeToFind(false);

			yield return playAudioClip(ouiClip, 1f);
			yield return waitShort;

			yield return playAudioClip(model.foundWord.word.getAudioClip(), 1f);
			yield return waitShort;

			// The image count is read once before the loop, and each illustration stays on screen
			// for waitLong before the next replaces it.
			for (int ii = 0, max = model.foundWord.word.images.Count(); ii < max; ii++)
			{
				this.imgWord.setSprite(model.foundWord.word.getIllustration(ii));
				yield return waitLong;
			}
			yield return waitMiddle;
		}

		/// <summary>
		/// Skips both base versions, so the statement chosen from the grapheme positions is never
		/// played; only the two instructions in hookStatement are.
		/// </summary>
		protected override IEnumerator hookOnModelInit()
		{
			prepareActivityDisplay();
			yield return hookStatement(LocalizationManagerType.mainLanguage);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return playAudioClip(this.statements[StatementName.DoYouHearWhatMissing], 1f);
			yield return waitShort;
			yield return playAudioClip(this.statements[StatementName.StampTheLetter], 1f);
			yield return waitShort;
		}

		/// <summary>
		/// The card returns its own colour to default after one second, so only the stamped
		/// grapheme needs clearing here once the wrong-answer clip and short wait are over.
		/// </summary>
		protected override IEnumerator displayStampedGrapheme()
		{
			this.triggeredCard.changeGrapheme(this.stampedGrapheme);
			this.triggeredCard.playAnimation(ComponentAnimation.ErrorKK);
			yield return playAudioClip(this.wrongAnswerClip, 1f);
			yield return waitShort;

			this.triggeredCard.changeGrapheme(string.Empty);
		}

		#endregion // End Implemenation WriteGraphemeView
	}
}

/*
 * Variant of the I-spy view that adds a second half to several spoken prompts when the main
 * language is zh_CN. After the base binds the cards, it picks statement pairs by grapheme
 * position. The second statements are assigned only for zh_CN and are read only on zh_CN paths.
 * For zh_CN, a good answer speaks the word and the phoneme in the opposite order to other
 * languages. The follow-up setup prompt also wraps the phoneme between two statements.
 */
using System.Collections;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.ISpy.MagicPhonics
{
	public class ISpyLORRENIXView : ISpyView
	{
		public ISpyLORRENIXView() { }

		#region Properties

		protected StatementName iSpyStatement2 { get; set; }
		protected StatementName andNowDoTheSame1 { get; set; }
		protected StatementName andNowDoTheSame2 { get; set; }

		#endregion

		protected override IEnumerator hookOnModelInit()
		{
			// The base call binds the cards and sets iSpyStatement1; the branch below sets it
			// again with the same choice and adds the matching follow-up prompts.
			yield return base.hookOnModelInit();

			if (model.positions.hasFlag(GraphemePositions.First))
			{
				iSpyStatement1 = StatementName.ISpyWordsBeginning;
				andNowDoTheSame1 = StatementName.AndNowDoTheSameBeginning1;
				
				// The second-half statements are set only for zh_CN and stay at their default
				// value otherwise.
				if (LocalizationManager.mainLanguage == LanguageCode.zh_CN)
				{
					iSpyStatement2 = StatementName.ISpyWordsBeginning2;
					andNowDoTheSame2 = StatementName.AndNowDoTheSameBeginning2;
				}
				
			}
			else
			{
				iSpyStatement1 = StatementName.ISpyWordsContaining;
				andNowDoTheSame1 = StatementName.AndNowDoTheSameContaining1;
				
				if (LocalizationManager.mainLanguage == LanguageCode.zh_CN)
				{
					iSpyStatement2 = StatementName.ISpyWordsContaining2;
					andNowDoTheSame2 = StatementName.AndNowDoTheSameContaining2;
				}
			}
		}

		protected override IEnumerator hookOnModelUpdate()
		{
			triggeredCard.onClick -= triggerOnClickCard;
			triggeredCard.onPieceRead -= triggerOnPieceRead;

			triggeredCard.validate(spriteCardValidated);
			triggeredCard.animator.playAnimation(ComponentAnimation.Shake);
			yield return playAudioClip(StatementName.YesYouHear.getAudioClip(), 1);
			yield return waitShort;
			// zh_CN speaks the word after "yes you hear" and the phoneme after the "in"
			// instruction; other languages use the reverse order.
			if (LocalizationManager.mainLanguage == LanguageCode.zh_CN)
			{
				yield return playAudioClip(WordExtension.getAudioClip(triggeredCard.element.word));
			}
			else
			{
				yield return playAudioClip(triggeredCard.element.phonemeSound.getPhonemeAudioClip());
			}
			yield return waitShort;
			triggeredCard.animator.playAnimation(ComponentAnimation.Rotate);
			yield return playAudioClip(StatementName.InInstruction.getAudioClip(), 1);
			yield return waitShort;
			if (LocalizationManager.mainLanguage == LanguageCode.zh_CN)
			{
				yield return playAudioClip(triggeredCard.element.phonemeSound.getPhonemeAudioClip());
			}
			else
			{
				yield return playAudioClip(WordExtension.getAudioClip(triggeredCard.element.word));
			}
			
			yield return waitShort;
		}

		protected override IEnumerator hookSetUp()
		{
			if (firstSetUp)
			{
				firstSetUp = false;
				yield return hookStatement(LocalizationManagerType.mainLanguage);
			}
			else if (model.graphemeToFind != model.foundGrapheme)
			{
				// Non-zh_CN languages reuse the base's generic follow-up; zh_CN uses the
				// position-specific pair chosen at model init.
				if (LocalizationManager.mainLanguage != LanguageCode.zh_CN)
				{
					yield return playAudioClip(StatementName.AndNowDoTheSame.getAudioClip(), 1);
					yield return waitShort;
					yield return playAudioClip(model.graphemeToFind.phonemeSound.getPhonemeAudioClip());
				}
				else
				{
					yield return playAudioClip(andNowDoTheSame1.getAudioClip(), 1);
					yield return waitShort;
					yield return playAudioClip(model.graphemeToFind.phonemeSound.getPhonemeAudioClip());
					yield return waitShort;
					yield return playAudioClip(andNowDoTheSame2.getAudioClip(), 1);
				}
			}
		}
		
		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			AudioClip phoneme = model.graphemeToFind.phonemeSound.getPhonemeAudioClip();
			// Clips are fetched for _languageType, and the zh_CN checks in this method use that
			// type rather than the main language.
			yield return playAudioClip(iSpyStatement1.getAudioClip(_languageType), 1);
			yield return waitShort;
			yield return playAudioClip(phoneme);
			yield return waitShort;
			if (LocalizationManager.GetLanguageCodeFromType(_languageType) == LanguageCode.zh_CN)
			{
				yield return playAudioClip(iSpyStatement2.getAudioClip(_languageType), 1);
				yield return waitShort;
			}
			yield return playAudioClip(StatementName.StampThemWithWooden.getAudioClip(_languageType), 1);
			yield return waitShort;
			yield return playAudioClip(phoneme);
			// The trailing wait and closing statement happen only for zh_CN, so other languages
			// end right after the second phoneme.
			if (LocalizationManager.GetLanguageCodeFromType(_languageType) == LanguageCode.zh_CN)
			{
				yield return waitShort;
				yield return playAudioClip(StatementName.StampThemWithWooden2.getAudioClip(_languageType), 1);
			}
		}
	}
}

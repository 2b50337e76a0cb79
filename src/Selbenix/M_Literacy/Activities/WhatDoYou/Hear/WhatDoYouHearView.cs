/*
 * In the hear view, a teacher image plays the target grapheme's sound. It switches to its animated
 * state while the clip plays and back to idle afterwards. Setup clears the card and starts three
 * plays without waiting, while the statement waits for all three. Wrong answers and help end with
 * one more teacher play, and help briefly shows the expected grapheme. Teacher clicks are raised
 * through onClickTeacher, which the controller answers by calling readGraphemeToFind.
 */
using System;
using System.Collections;
using Selbenix.Framework.UI;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.Hear
{
	public class WhatDoYouHearView : WhatDoYouView
	{
		private const int NB_TIMES_PLAY_PHONEME = 3;

		#region Serialized Fields

		[Header("Teacher Component")]
		[SerializeField] private ImageWithState imgTeacher;
	
		#endregion
		
		public WhatDoYouHearView ()
		{
		}
		#region events 
		public event Action onClickTeacher;
		#endregion
		public override ActivityPrefabType prefabType
		{
			get
			{
				return ActivityPrefabType.WhatDoYouHear;
			}
		}

		protected override IEnumerator hookOnModelUpdate()
		{
			imgTeacher.swapState(ImageState.Animated);
			yield return base.hookOnModelUpdate();
		}

		protected override IEnumerator hookSetUp()
		{
			card.changeGrapheme(string.Empty);
			// Started, not yielded, so setup returns at once while the three plays continue.
			StartCoroutine(playTeacherAnimationMultipleTimes());
			yield return null;
		}

		protected override IEnumerator hookWrongAnswer()
		{
			yield return base.hookWrongAnswer();
			AudioClip audioPhoneme = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			yield return waitShort;
			yield return playTeacherAnimation(audioPhoneme);
		}

		protected override IEnumerator hookHelp()
		{
			// Calls the base wrong-answer feedback directly, skipping this class's own override,
			// then shows the expected grapheme during a single teacher play.
			yield return base.hookWrongAnswer();
			card.changeGrapheme(model.graphemeToFind.grapheme, 0.6f);
			AudioClip audioPhoneme = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			yield return waitShort;
			yield return playTeacherAnimation(audioPhoneme);
			card.changeGrapheme(string.Empty);
		}

		protected override IEnumerator hookStatement(LocalizationManagerType _languageType)
		{
			yield return base.hookStatement(_languageType);
			yield return waitShort;
			yield return StartCoroutine(playTeacherAnimationMultipleTimes());
		}
		public void triggerOnClickTeacher()
		{
			if(onClickTeacher != null)
			{
				onClickTeacher();
			}
		}

		public void readGraphemeToFind()
		{
			stopUselessCoroutines();
			StartCoroutine(playTeacherAnimation(model.graphemeToFind.grapheme.getGraphemeAudioClip()));
		}

		protected virtual IEnumerator playTeacherAnimation(AudioClip _audioPhoneme)
		{
			imgTeacher.swapState(ImageState.Animated);
			yield return playAudioClip(_audioPhoneme);			
			yield return waitShort;
			imgTeacher.swapState(ImageState.Idle);
		}

		protected virtual IEnumerator playTeacherAnimationMultipleTimes()
		{
			AudioClip audioPhoneme = model.graphemeToFind.grapheme.getGraphemeAudioClip();
			// With NB_TIMES_PLAY_PHONEME at 3, the sequence is play then middle wait, repeated
			// three times, including the final wait.
			for(int i = 0; i < NB_TIMES_PLAY_PHONEME; i++){
				yield return playTeacherAnimation(audioPhoneme);
				yield return waitMiddle;
			}
		}

		protected override void hookBeforeGoodAnswerAnimation()
		{
			imgTeacher.swapState(ImageState.Idle);
		}
	}
}

/*
 * Presents the FunnyFaces round. A face built from the combination to find is shown in the centre,
 * and each placed piece appears in its player's stamp box with feedback and optional help. After
 * each solved round the centre face moves onto the next slot of found faces. HookSetUp shows the
 * new centre face, then tutorial hints on the first iteration. HookOnModelUpdate flashes all
 * placed letters, then hangs the centre face onto FoundFunnyFaces[IterationIndex - 1]. HookEnd
 * clears every found face and invokes onEndView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = Selbenix.M_Debug.Debug;
using Selbenix.Tools;
using Stopwatch = System.Diagnostics.Stopwatch;
using Selbenix.UI;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
	public class FunnyFacesView : LetterSequenceView {
		[SerializeField] private AudioClip soundShowCombination;
		[SerializeField] private AudioClip soundMoveCombination;
		[SerializeField] private FunnyFace funnyFaceToFind;
		[SerializeField] private List<FunnyFace> foundFunnyFaces;
		[SerializeField] private AnimationCurve animationCurve;
		[SerializeField] private UnityEvent onEndView;

		private FunnyFace FunnyFaceToFind { get { return funnyFaceToFind; } }
		private IList<FunnyFace> FoundFunnyFaces { get { return foundFunnyFaces; } }

		protected FunnyFacesModel Model { get; private set; }

		#region LetterSequenceView implementation
		protected override IEnumerator HookOnModelInit () {
			yield return base.HookOnModelInit ();
		}

		protected override void HookInitView () 
		{
			base.HookInitView ();

			Model = ActivityModel as FunnyFacesModel;
		}

		protected override IEnumerator HookSetUp ()
		{
			yield return Model.WaitFor(1);

			// A 1 s pause before and after the new face appears, so the tutorial hints come only
			// once it is visible.
			SetUpImageCenter ();

			yield return Model.WaitFor(1);

			if (Model.IterationIndex == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
				HelpPlayer (Model.IndexPlayerTutoColor, Model.ColorTuto);
				HelpPlayer (Model.IndexPlayerTutoSolid, Model.SolidTuto);
			}

			yield return null;
		}

		protected override IEnumerator HookOnModelUpdate () 
		{
			TriggerPlayAudioClip(ActivityModel.GoodAnswer);

			FunnyFaceToFind.ShowFace (true);

			yield return showValidatingLetters ();

			yield return Model.WaitFor(1);

			// Slot IterationIndex - 1 is used, so at index 1 the face goes to slot 0. The list
			// needs one entry for each iteration up to NumberMaxIterations.
			yield return HangFunnyFace (
				FunnyFaceToFind,
				FoundFunnyFaces [Model.IterationIndex - 1],
				Model.HangFaceDuration);
		}


		/// <summary>
		/// Holds and shows every player's letter for 0.5 s, then releases and hides them all.
		/// </summary>
		private IEnumerator showValidatingLetters() {
			foreach (PlayerComponent p in PlayerComponents) {
				p.stampBox.holdContent = true;
				p.stampBox.showContent ();
			}

			yield return Model.WaitFor (0.5f);


			foreach (PlayerComponent p in PlayerComponents) {
				p.stampBox.holdContent = false;
				p.stampBox.hideContent ();
			}
		}

		public override void HandlePiece (int indexPlayer, EnigmaLetter enigmaLetter, bool isGoodPiece)
		{
			PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer); 
			playerComponent.stampBox.setContent (enigmaLetter);
			playerComponent.character.hideBubble ();
			// The hold is released so the feedback coroutine is free to hide the box.
			playerComponent.stampBox.holdContent = false;

			if (isGoodPiece) {
				StartCoroutine (ShowGoodContent (indexPlayer));
			} else {
				StartCoroutine (ShowWrongContent (indexPlayer));
			}

			// Help runs after the feedback coroutine has started, and only when the help manager
			// asks for it; the controller drives that through its error counter.
			if (Model.HelpManager.HasToTriggerHelp) {
				Model.HelpManager.TriggerHelp (playerComponent.stampBox, enigmaLetter, Model.CombinationToFind);
			}
		}

		public override IEnumerator ShowWrongContent (int indexPlayer)
		{
			TriggerPlayAudioClip (SoundsNo.random());
			PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer); 

			// In the tutorial the box is not hidden. After the shake it is set to the expected
			// colour or solid and flashes, showing the player what to place.
			if (Model.IterationIndex == 0 
				&& Model.IsTutorialOn.CurrentPlayerPref) {
				playerComponent.character.playAnimation (CharacterActivity.CharacterAnimation.WrongAnswer);
				playerComponent.stampBox.playAnimation (StampBoxAnimation.Shake);

				yield return ActivityModel.WaitFor (0.5f);	

				if (indexPlayer == Model.IndexPlayerTutoColor) {
					playerComponent.stampBox.setContent (Model.ColorTuto);
				} else if (indexPlayer == Model.IndexPlayerTutoSolid) {
					playerComponent.stampBox.setContent (Model.SolidTuto);
				}

				playerComponent.stampBox.playAnimation (StampBoxAnimation.Flash);
			}

			else {
				playerComponent.character.playAnimation (CharacterActivity.CharacterAnimation.WrongAnswer);
				playerComponent.stampBox.playAnimation (StampBoxAnimation.Shake);
				playerComponent.stampBox.showContent ();

				yield return ActivityModel.WaitFor (0.5f);

				playerComponent.stampBox.hideContent ();
			}
		}

		public IEnumerator HangFunnyFace (
			FunnyFace funnyFaceSource,
			FunnyFace funnyFaceDestination,
			float duration) {
			// The start position and scale are saved so the source face can be put back after its
			// move and reused in the next round.
			Vector3 startPosition = funnyFaceSource.transform.position;
			Vector3 startScale = funnyFaceSource.transform.localScale;

			TriggerPlayAudioClip (soundMoveCombination);

			yield return OverTimeTools.OverTimeMoveTransform (
				funnyFaceSource.transform,
				funnyFaceDestination.transform,
				duration,
				animationCurve);

			// The destination copies the face from the source before the source is hidden and
			// reset.
			funnyFaceDestination.SetFunnyFace (funnyFaceSource);

			funnyFaceSource.Hide ();
			funnyFaceDestination.ShowFace (true);
			funnyFaceSource.transform.position = startPosition;
			funnyFaceSource.transform.localScale = startScale;
		}

		private void SetUpImageCenter ()
		{
			// After the last iteration no new centre face is shown.
			if (Model.IterationIndex >= Model.NumberMaxIterations) {
				return;
			}

			FunnyFaceToFind.ShowFace(false);
			funnyFaceToFind.SetFunnyFace ();
			FunnyFaceToFind.Show ();

			TriggerPlayAudioClip(soundShowCombination);

		}

		protected override IEnumerator HookEnd () 
		{
			foreach (FunnyFace funnyFace in foundFunnyFaces) {
				funnyFace.ResetImage ();
			}

			onEndView?.Invoke ();

			// This method has no yield, so the reset and the event run as soon as it is called,
			// before the caller steps through the base end sequence.
			return base.HookEnd();
		}
		#endregion
	}
}

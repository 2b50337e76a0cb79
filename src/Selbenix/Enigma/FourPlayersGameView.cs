/*
 * Runs the on-screen side of a two-team game. Each team's colour-and-shape combination slides into
 * view, and pieces that players place appear in their stamp boxes. Each validation shows a key for
 * that team. At the end, a chest unlocks, opens and sends rewards toward the team that reached the
 * validation maximum. The hooks follow the base view's order: HookInitView caches the model and
 * locks the chest, and HookOnModelInit injects both combinations and starts tutorial help.
 * HookSetUp and HookOnModelUpdate act only on the team matching Model.IndexWinningTeam, and
 * HookEnd plays the timed chest sequence before enabling the end-game panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selbenix.Tools;

namespace Selbenix.Enigma
{
	public class FourPlayersGameView : LetterSequenceView {
		[SerializeField] private Chest chest;
		[SerializeField] private Keys keysTeam1;
		[SerializeField] private Keys keysTeam2;
		[SerializeField] private Transform transformSpawnCombinations;
		[SerializeField] private AudioClip soundRewards;
		[SerializeField] private AnimationCurve animationCurveMoveCombination;
		[SerializeField] private GameObject endGamePanel;
		[SerializeField] private NorvovelAnalyticsEventTracker eventTracker;

		public Chest Chest { get { return chest; } }
		public Keys KeysTeam1 { get { return keysTeam1; } }
		public Keys KeysTeam2 { get { return keysTeam2; } }

		/// <summary>
		/// Cast from ActivityModel in HookInitView, so it is null if the model is not a
		/// FourPlayersGameModel. Every hook that reads it depends on HookInitView having run first.
		/// </summary>
		protected FourPlayersGameModel Model { get; private set; }

		#region LetterSequenceView implementation

		protected override IEnumerator HookOnModelInit ()
		{
			base.HookOnModelInit ();

			// Both images are injected before the move coroutines start, so each combination
			// slides in already showing its new content.
			Model.Team1.CombinationInjector.InjectImage ();
			Model.Team2.CombinationInjector.InjectImage ();

			// Move combinations
			StartCoroutine (MoveCombination (Model.Team1));
			// The two moves run as separate coroutines, so both teams' combinations travel at the
			// same time, and this hook does not wait for them.
			StartCoroutine (MoveCombination (Model.Team2));

			// Reset keys
			keysTeam1.ResetKeys();
			keysTeam2.ResetKeys();

			// Hints are given only while a team has no validation yet and the tutorial preference
			// is on; a team that has validated once gets no more hints here.
			if (Model.Team1.NumberValidations == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
				HelpTeam (Model.Team1);
			}

			if (Model.Team2.NumberValidations == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
				HelpTeam (Model.Team2);
			}

			yield break;
		}

		/// <summary>
		/// The first player is helped toward the combination's colour and the second toward the
		/// solid letter of its shape, looked up in AllLettersLibrary.
		/// </summary>
		protected void HelpTeam(FourPlayerGameTeam team) {
			HelpPlayer (team.Player1.indexPlayer, team.ColorShapeCombination.EnigmaColor);
			HelpPlayer (team.Player2.indexPlayer, 
				Model.AllLettersLibrary.GetSolid (team.ColorShapeCombination.Shape));
		}

		protected override void HookInitView ()
		{
			base.HookInitView ();

			keysTeam1.DisplayPlaceholder(true);
			keysTeam2.DisplayPlaceholder(true);
			chest.PlayAnimation (Chest.ChestAnimation.LockChest);

			// Assigned after the visual reset; the calls above it do not read Model.
			Model = ActivityModel as FourPlayersGameModel;
		}

		protected override IEnumerator HookSetUp ()
		{
			// Only the winning team gets a new combination. If IndexWinningTeam matches neither
			// team, nothing moves.
			if (Model.IndexWinningTeam == Model.Team1.IndexTeam) {
				Model.Team1.CombinationInjector.InjectImage ();
				StartCoroutine (MoveCombination (Model.Team1));
			} else if (Model.IndexWinningTeam == Model.Team2.IndexTeam) {
				Model.Team2.CombinationInjector.InjectImage ();
				StartCoroutine (MoveCombination (Model.Team2));
			}

			yield return null;
		}

		public override void HandlePiece (int indexPlayer, EnigmaLetter enigmaLetter, bool isGoodPiece)
		{
			// When no player component has this index, the piece is ignored and no feedback is
			// played.
			PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer); 

			if (playerComponent != default(PlayerComponent)) {
				playerComponent.stampBox.setContent (enigmaLetter);

				if (isGoodPiece) {
					StartCoroutine (ShowGoodContent (indexPlayer));
				} else {
					StartCoroutine (ShowWrongContent (indexPlayer));
				}
			}
		}

		public override IEnumerator ShowGoodContent (int indexPlayer)
		{
			TriggerPlayAudioClip (SoundsYes.random(), 1);
			PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer); 

			if (playerComponent != default(PlayerComponent)) {
				playerComponent.stampBox.showContent ();
				// The yes sound plays even if no component matches. A match shows the letter,
				// stops the box's flash and plays the good-answer animation.
				playerComponent.stampBox.stopAnimation (StampBoxAnimation.Flash);
				playerComponent.character.playAnimation (CharacterActivity.CharacterAnimation.GoodAnswer);
				yield break;
			}
		}

		public override IEnumerator ShowWrongContent (int indexPlayer)
		{
			TriggerPlayAudioClip (SoundsNo.random(), 1);
			PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer); 
			if (playerComponent != default(PlayerComponent)) {
				playerComponent.stampBox.showContent ();
				playerComponent.character.playAnimation (CharacterActivity.CharacterAnimation.WrongAnswer);
				playerComponent.stampBox.playAnimation (StampBoxAnimation.Shake);

				// The shake plays for half a second before the box is either kept for tutorial
				// help or hidden.
				yield return ActivityModel.WaitFor (0.5f);		
			}

			// During the tutorial, while the player's team has no validation yet, the team's
			// HelpPlayer takes over the box instead of it being hidden. In every other case the
			// content is hidden.
			if (Model.Team1.Contains(playerComponent) && Model.Team1.NumberValidations == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
				Model.Team1.HelpPlayer (playerComponent);
			} else if (Model.Team2.Contains(playerComponent) && Model.Team2.NumberValidations == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
				Model.Team2.HelpPlayer (playerComponent);
			} else {
				playerComponent.stampBox.hideContent ();
			}
		}

		protected override IEnumerator HookOnModelUpdate ()
		{
			TriggerPlayAudioClip (ActivityModel.GoodAnswer);

			if (Model.IndexWinningTeam == Model.Team1.IndexTeam) {
				HideCombinationToFind (Model.Team1);

				// The key shown is chosen from the team's validation count as it stands after the
				// model update.
				keysTeam1.DisplayKey(Model.Team1.NumberValidations);

				yield return ShowValidatingLetters (Model.Team1);
			} else if (Model.IndexWinningTeam == Model.Team2.IndexTeam) {
				HideCombinationToFind (Model.Team2);

				keysTeam2.DisplayKey(Model.Team2.NumberValidations);

				yield return ShowValidatingLetters (Model.Team2);
			}

			yield return Model.WaitFor (0.2f);
		}

		/// <summary>
		/// holdContent is set while both letters are shown for 0.5 s, then cleared before hiding,
		/// so the pair stays visible for the whole pause.
		/// </summary>
		private IEnumerator ShowValidatingLetters(FourPlayerGameTeam team) {
			team.Player1.stampBox.holdContent = true;
			team.Player2.stampBox.holdContent = true;

			team.Player1.stampBox.showContent ();
			team.Player2.stampBox.showContent ();

			yield return Model.WaitFor (0.5f);

			team.Player1.stampBox.holdContent = false;
			team.Player2.stampBox.holdContent = false;

			team.Player1.stampBox.hideContent ();
			team.Player2.stampBox.hideContent ();
		}

		private IEnumerator MoveCombination (FourPlayerGameTeam team)
		{
			// A team that has reached the maximum gets no new slide-in. With NumberMaxValidations
			// 3, a team at 3 validations keeps its combination at the spawn point.
			if (team.NumberValidations < Model.NumberMaxValidations) {
				StartCoroutine (OverTimeTools.OverTimeMoveTransform (
					team.ColorShapeCombination.transform, 
					team.TransformShowCombination, 
					Model.MoveCombinationDuration,
					animationCurveMoveCombination
				));
			}

			yield break;
		}

		public void HideCombinationToFind(FourPlayerGameTeam team) {
			team.CombinationInjector.ClearImage ();
			// Moves the combination back to the spawn point, so the next MoveCombination starts
			// its slide from there.
			team.ColorShapeCombination.transform.position = 
				transformSpawnCombinations.position;
		}

		protected override IEnumerator HookEnd ()
		{
			HideCombinationToFind (Model.Team1);
			HideCombinationToFind (Model.Team2);


			foreach (PlayerComponent playerComponent in PlayerComponents) {
				playerComponent.stampBox.hideContent ();
			}

			keysTeam1.DisplayPlaceholder(false);
			keysTeam2.DisplayPlaceholder(false);

			Chest.PlayAnimation (Chest.ChestAnimation.UnlockChest);

			// Team1 is checked first, so if both teams reached the maximum the rewards go left. If
			// neither did, no keys animate and no lock direction is set.
			if (Model.Team1.NumberValidations >= Model.NumberMaxValidations) {
				keysTeam1.PlayAnimation (Keys.KeysAnimation.KeysToLocks);
				chest.SetLocksDirection (Chest.RewardsDirection.Left);
			} else if (Model.Team2.NumberValidations >= Model.NumberMaxValidations) {
				keysTeam2.PlayAnimation (Keys.KeysAnimation.KeysToLocks);
				chest.SetLocksDirection (Chest.RewardsDirection.Right);
			}

			// Each stage waits a duration taken from the model: unlock, then open, then reward,
			// then a fixed 1 second before closing.
			yield return Model.WaitFor (Model.UnlockDuration);

			keysTeam1.ResetKeys ();
			keysTeam2.ResetKeys ();

			Chest.PlayAnimation (Chest.ChestAnimation.OpenChest);

			yield return Model.WaitFor (Model.OpenChestDuration);

			if (Model.Team1.NumberValidations >= Model.NumberMaxValidations) {
				chest.SendRewards (Chest.RewardsDirection.Left);
			} else if (Model.Team2.NumberValidations >= Model.NumberMaxValidations) {
				chest.SendRewards (Chest.RewardsDirection.Right);
			}

			TriggerPlayAudioClip (soundRewards);
			yield return Model.WaitFor (Model.RewardDuration);

			Chest.PlayAnimation (Chest.ChestAnimation.CloseChest);
			Chest.StopRewards ();

			yield return Model.WaitFor (1);

			// Analytics events are sent before the end panel appears.
			eventTracker.sendAllEventsTriggered ();
			endGamePanel.SetActive(true);
		}
		#endregion
	}
}

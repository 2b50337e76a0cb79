/*
 * Holds the configuration and phase state for the remember-the-sequence activity: letter
 * libraries, the two memory sequences, timings and the win flags that the controller sets and the
 * view reads. Play starts in the model phase, and each UpdateModel call toggles between the model
 * and reproduction phases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Enigma
{
	public class RememberTheSequenceModel : ActivityModel
	{
		[SerializeField] private EnigmaLettersLibrary easyLetterLibrary;
        [SerializeField] private EnigmaLettersLibrary hardLetterLibrary;

		[SerializeField] private List<MemoryComponent> modelMemorySequence;
		[SerializeField] private List<MemoryComponent> reproductionMemorySequence;
		[SerializeField] private PointsManager pointsManager;

		[SerializeField] private EnigmaOutline letterTuto;
		[Space]
		[SerializeField] private float comparisonDuration;
		[SerializeField] private AnimationCurve comparisionAnimationCurve;
        [Space]
		[SerializeField] private float modelVisibleDuration;
		[SerializeField] private float tutoBubbleShowingDuration;

		[SerializeField] private BooleanPlayerPref isTutorialOn;
		[SerializeField] private BooleanPlayerPref isEasyModeOn;

        [SerializeField] private BooleanToCheck hasReproductionPlayerWon;
        [SerializeField] private BooleanToCheck hasModelPlayerWon;

        /// <summary>
        /// Re-read on every access, so changing the easy-mode preference mid-game switches the
        /// library used for lookups.
        /// </summary>
        public EnigmaLettersLibrary LetterLibrary => isEasyModeOn.CurrentPlayerPref ? easyLetterLibrary : hardLetterLibrary;

        public List<MemoryComponent> ModelMemorySequence => modelMemorySequence;
		public List<MemoryComponent> ReproductionMemorySequence => reproductionMemorySequence;
		public PointsManager PointsManager => pointsManager;

		public EnigmaOutline LetterTuto => letterTuto;
		public float ComparisonDuration => comparisonDuration;
		public AnimationCurve ComparisonAnimationCurve => comparisionAnimationCurve;
		public float ModelVisibleDuration => modelVisibleDuration;
		public float TutoBubbleShowingDuration => tutoBubbleShowingDuration;
        public BooleanToCheck HasReproductionPlayerWon => hasReproductionPlayerWon;
        public BooleanToCheck HasModelPlayerWon => hasModelPlayerWon;

        public bool IsGameOver { get; private set; }
		public bool IsOnModelPhase { get; private set; }
		public bool ShowTutoModel { get; private set; }
		public bool ShowTutoReproduction { get; private set; }

		/// <summary>
		/// True only when every slot of both sequences holds content. An empty sequence counts as
		/// filled.
		/// </summary>
		public override bool IsActivityEnded => ModelMemorySequence.All(m => m.content != null) && ReproductionMemorySequence.All(m => m.content != null);

		protected override void HookInitModel ()
		{
			IsOnModelPhase = true;
			// Tutorial hints for both phases start from the saved preference, and each is turned
			// off once its phase has been played.
			ShowTutoModel = isTutorialOn.CurrentPlayerPref;
			ShowTutoReproduction = isTutorialOn.CurrentPlayerPref;
			HasModelPlayerWon.boolean = false;
			HasReproductionPlayerWon.boolean = true;
            ResetMemorySequences();
		}

		protected override void HookUpdateModel ()
		{
			// Starting in the model phase, filling it sets IsOnModelPhase false and clears
			// ShowTutoModel. Filling the reproduction then sets it true again and clears
			// ShowTutoReproduction.
			IsOnModelPhase = !IsOnModelPhase;
			if (IsOnModelPhase)
			{
				ShowTutoReproduction = false;
			}
			else
			{
				ShowTutoModel = false;
			}
		}

		/// <summary>
		/// Clears every slot of both sequences. Called at init and again from the controller when
		/// the view ends.
		/// </summary>
		public void ResetMemorySequences()
		{
			foreach (var m in ModelMemorySequence)
			{
				m.ResetContent();
			}
			foreach (var m in ReproductionMemorySequence)
			{
				m.ResetContent();
			}
		}
	}
}

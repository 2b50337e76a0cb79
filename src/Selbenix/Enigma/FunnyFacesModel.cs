/*
 * Holds the state of the FunnyFaces round: the combination to find and which players get the
 * tutorial colour and solid. It also tracks whether the colour and the shape are found, and by
 * which player. HookInitModel draws the combination from the easy or full libraries and records
 * the tutorial letters from it. HookUpdateModel draws a new combination and clears both found
 * flags. Setting either flag also updates the help manager.
 */
using System;
using UnityEngine;
using Selbenix.Tools;
using Object = UnityEngine.Object;

namespace Selbenix.Enigma
{
	public class FunnyFacesModel : LetterSequenceModel {
		[SerializeField] private CombinationToFindInitializer combinationToFindInitializer;
		[SerializeField] private ColorShapeCombination combinationToFind;
		[SerializeField] private int indexPlayerTutoColor;
		[SerializeField] private int indexPlayerTutoSolid;
		[Space]
		[SerializeField] private float handFaceDuration;
		[SerializeField] private ColorShapeHelpManager helpManager;

        public ColorShapeCombination CombinationToFind { get { return combinationToFind; } }
		public int IndexPlayerTutoColor { get { return indexPlayerTutoColor; } }
		public int IndexPlayerTutoSolid { get { return indexPlayerTutoSolid; } }
		public float HangFaceDuration { get { return handFaceDuration; } }
		public ColorShapeHelpManager HelpManager { get { return helpManager; } }
		public EnigmaColor ColorTuto { get; private set; }
		public EnigmaSolid SolidTuto { get; private set; }

		/// <summary>
		/// The player index that holds the colour or the shape; the controller writes 0 when that
		/// find is withdrawn.
		/// </summary>
		public int IndexColor  { get ; set; }
		public int IndexShape  { get ; set; }
		private bool isColorFound;
		public bool IsColorFound { 
			get { return isColorFound; }
			set {
				isColorFound = value;
				// Mirrors the flag into the help manager, so it knows whether a colour is
				// currently on screen.
				helpManager.IsColorOnScreen = value;
			}
		}

		private bool isShapeFound;
		public bool IsShapeFound { 
			get { return isShapeFound; }
			set {
				isShapeFound = value; 
				helpManager.IsShapeOnScreen = value;
			}
		}

		#region LetterSequenceModel implementation

        /// <summary>
        /// With NumberMaxIterations 4, the activity counts as ended once IterationIndex reaches 4.
        /// </summary>
        public override bool IsActivityEnded { get { return IterationIndex >= NumberMaxIterations; } }

		protected override void HookInitModel () {	
			base.HookInitModel ();
            // The libraries are chosen before Initialize, so in easy mode the combination is drawn
            // from the easy sets.
            combinationToFindInitializer.LettersLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyLettersLibrary : AllLettersLibrary;
            combinationToFindInitializer.ShapesLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyShapesLibrary : AllShapesLibrary;
			combinationToFindInitializer.Initialize (CombinationToFind);

			ColorTuto = combinationToFind.EnigmaColor;
			// The tutorial solid is always looked up in AllLettersLibrary, even in easy mode.
			SolidTuto = AllLettersLibrary.GetSolid (combinationToFind.Shape);

			HelpManager.Library = AllLettersLibrary;
		}

		protected override void HookUpdateModel () 
		{
			base.HookUpdateModel ();

			combinationToFindInitializer.Initialize (CombinationToFind);

			// Clearing through the properties also resets the help manager's on-screen flags.
			IsColorFound = false;
			IsShapeFound = false;
		}

		public void ResetEndGame ()
		{
			IterationIndex = 0;
		}

		#endregion
	}
}

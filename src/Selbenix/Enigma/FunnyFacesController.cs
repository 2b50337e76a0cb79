/*
 * Turns pieces placed in players' zones into good or wrong answers for a round where one player
 * must place the colour and another the shape of the combination to find. OnPieceRead maps the
 * zone to a player and withdraws any earlier find by that player. It then judges the piece against
 * the tutorial colour and solid (first iteration, tutorial on) or against the model's combination.
 * Each verdict updates the help counter and has the view show the piece. The round ends once both
 * colour and shape are found. The handler is subscribed to the view in HookInitController and
 * removed in HookOnDestroy.
 */
using System;
using UnityEngine;
using System.Diagnostics;	
using Selbenix.Tools;
using Selbenix.M_Detection;
using Object = UnityEngine.Object;
using Debug = Selbenix.M_Debug.Debug;

namespace Selbenix.Enigma
{
	public class FunnyFacesController : LetterSequenceController {
		public FunnyFacesView View { get; private set; }
		public FunnyFacesModel Model { get; private set; }

		#region implemented abstract members of ActivityController

		protected override void HookInitController ()
		{
			base.HookInitController ();

			// The view is cast and subscribed here; the model is only cached later in
			// HookOnViewInit, so OnPieceRead reads Model after both have run.
			View = ActivityView as FunnyFacesView;
			View.onPieceRead += OnPieceRead;
		}

		protected override void HookOnDestroy ()
		{
			base.HookOnDestroy ();

			View.onPieceRead -= OnPieceRead;
		}

		protected override void HookOnViewInit ()
		{
			base.HookOnViewInit ();

			Model = ActivityModel as FunnyFacesModel;
		}

		protected override void HookOnViewUpdate ()
		{
			base.HookOnViewUpdate ();
		}

		protected override void HookOnViewSetUp ()
		{
			
		}

		protected override void HookOnViewEnd ()
		{
			// Sets the iteration index back to 0 when the view ends.
			Model.ResetEndGame ();
		}

		#endregion
		protected override void OnGoodPieceRead (int index, EnigmaLetter enigmaLetter)
		{	
			// A good piece clears the run of successive errors used by the help manager.
			Model.HelpManager.ResetCounter ();

			View.HandlePiece (
				index,
				enigmaLetter,
				true);

			// The good answer is handled only when both flags are set. A correct colour alone just
			// shows feedback and keeps inputs open.
			if (Model.IsColorFound && Model.IsShapeFound) {
				CanDetectInputs = false;
				HandleGoodAnswer ();
			}
		}

		protected override void OnWrongPieceRead (int index, EnigmaLetter enigmaLetter)
		{
			Model.HelpManager.CounterSuccessiveErrors++;
			// Every wrong piece disables input detection; it is not re-enabled in this class.
			CanDetectInputs = false;

			View.HandlePiece (
				index, 
				enigmaLetter, 
				false);

			HandleWrongAnswer ();
		}

		/// <summary>
		/// In the tutorial only the two designated player indices are judged, and pieces from any
		/// other player are ignored without feedback. A piece counts only if it equals ColorTuto or
		/// SolidTuto.
		/// </summary>
		private void OnPieceReadTuto(int index, AbstractPiece piece) {
			if (index == Model.IndexPlayerTutoColor) {
				if (Model.AllLettersLibrary.GetEnigmaLetter (piece.id) == Model.ColorTuto) {
					Model.IndexColor = index;
					Model.IsColorFound = true;
					OnGoodPieceRead (index, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				} else {
					OnWrongPieceRead (index, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				}
			} else if (index == Model.IndexPlayerTutoSolid) {
				if (Model.AllLettersLibrary.GetEnigmaLetter (piece.id) == Model.SolidTuto) {
					Model.IndexShape = index;
					Model.IsShapeFound = true;
					OnGoodPieceRead (index, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				} else {
					OnWrongPieceRead (index, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				}
			}
		}

		protected override void OnPieceRead (IDetectionHandler zone, AbstractPiece piece)
		{
			if (CanDetectInputs 
				&& Model.IterationIndex < Model.NumberMaxIterations 
				&& piece is LetterPiece) {
				SimpleDetectionHandler detectionZone = zone as SimpleDetectionHandler;
				// The player is the one whose stamp box owns the detection zone that reported the
				// piece.
				int indexPlayer = View.PlayerComponents.Find(p => p.stampBox.detectionHandler == detectionZone).indexPlayer;
				EnigmaLetter piecePlayer = Model.AllLettersLibrary.GetEnigmaLetter(piece.id);

				// A new piece withdraws the placing player's earlier find. If player 2 held the
				// colour (IndexColor 2) and places again, the colour becomes unfound before the
				// new piece is judged.
				if(Model.IndexColor == indexPlayer) {
					Model.IndexColor = 0;
					Model.IsColorFound = false;
				} else if(Model.IndexShape == indexPlayer) {
					Model.IndexShape = 0;
					Model.IsShapeFound = false;
				}

				if (Model.IterationIndex == 0 && Model.IsTutorialOn.CurrentPlayerPref) {
					OnPieceReadTuto (indexPlayer, piece);
				} else if (piecePlayer is EnigmaShapedLetter) {
					// A matching shape counts only while the shape is still unfound, so a second
					// player placing the same shape gets a wrong answer.
					if (((EnigmaShapedLetter)piecePlayer).Shape == Model.CombinationToFind.Shape 
						&& !Model.IsShapeFound) {
						Model.IndexShape = indexPlayer;
						Model.IsShapeFound = true;

						OnGoodPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
					} else {
						OnWrongPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
					}
				} else if (piecePlayer is EnigmaColor) {
					// Colours are matched by Id, not by instance.
					if (piecePlayer.Id == Model.CombinationToFind.EnigmaColor.Id 
						&& !Model.IsColorFound) {
						Model.IndexColor = indexPlayer;
						Model.IsColorFound = true;

						OnGoodPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
					} else  {
						OnWrongPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
					}
				} else {
					// Any letter that is neither a shaped letter nor a colour is wrong.
					OnWrongPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				}
			}
		}

		protected override void HandleGoodAnswer ()
		{
			base.HandleGoodAnswer ();
		}

		protected override void HandleWrongAnswer ()
		{
			base.HandleWrongAnswer ();

			return;
		} 
	}
}

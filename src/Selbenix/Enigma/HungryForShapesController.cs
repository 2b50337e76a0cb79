/*
 * Judges pieces for a round where one player must place the outline and another the solid of the
 * shape to find. OnPieceRead finds the player from the zone. It accepts a piece only if its kind
 * fits that player's role and its shape name matches Model.ShapeToFind; any other piece is wrong.
 * Both verdicts disable inputs, update the help manager for the player's role and pass the piece
 * to the view. A good piece also records the winner in the model before HandleGoodAnswer. When a
 * view update finds the activity ended, the model picks winners.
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
	public class HungryForShapesController : LetterSequenceController {
		public HungryForShapesView View { get; private set; }
		public HungryForShapesModel Model { get; private set; }

		#region implemented abstract members of ActivityController

		protected override void HookInitController ()
		{
			base.HookInitController ();

			View = ActivityView as HungryForShapesView;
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

			Model = ActivityModel as HungryForShapesModel;
		}

		protected override void HookOnViewUpdate ()
		{
			// Winners are set only once the model reports the activity ended.
			if (Model.IsActivityEnded) Model.SetWinners ();
		}

		protected override void HookOnViewEnd ()
		{
			Model.ResetEndGame ();
		}

		protected override void HookOnViewSetUp ()
		{
			
		}

		#endregion
		protected override void OnGoodPieceRead (int index, EnigmaLetter enigmaLetter)
		{	
			// A player who holds neither role leaves both help counters unchanged.
			if (Model.IndexSolidPlayer == index) {
				Model.HelpManagerSolid.ResetCounter ();
			} else if (Model.IndexOutlinePlayer == index) {
				Model.HelpManagerOutline.ResetCounter ();
			}

			CanDetectInputs = false;

			View.HandlePiece (
				index,
				enigmaLetter,
				true);

			// The found shape, winning player and letter are stored before HandleGoodAnswer runs.
			Model.ShapeFound = Model.ShapeToFind;
			Model.indexWinningPlayer = index;
			Model.winningEnigmaLetter = enigmaLetter;
			HandleGoodAnswer ();
		}

		protected override void OnWrongPieceRead (int index, EnigmaLetter enigmaLetter)
		{
			if (Model.IndexSolidPlayer == index) {
				Model.HelpManagerSolid.CounterSuccessiveErrors++;
			} else if (Model.IndexOutlinePlayer == index) {
				Model.HelpManagerOutline.CounterSuccessiveErrors++;
			}

			CanDetectInputs = false;

			View.HandlePiece (
				index, 
				enigmaLetter, 
				false);

			HandleWrongAnswer ();
		}

		protected override void OnPieceRead (IDetectionHandler zone, AbstractPiece piece)
		{
			if (CanDetectInputs 
				&& Model.IterationIndex < Model.NumberMaxIterations 
				&& zone != null
				&& piece is LetterPiece) {
				EnigmaLetter piecePlayer = Model.AllLettersLibrary.GetEnigmaLetter(piece.id);
				SimpleDetectionHandler detectionZone = zone as SimpleDetectionHandler;
				int indexPlayer = View.PlayerComponents.Find(p => p.stampBox.detectionHandler == detectionZone).indexPlayer;

				// Shapes are matched by name, and the role must also fit: the outline player
				// placing the correct solid is judged wrong.
				if (piecePlayer is EnigmaOutline 
					&& Model.IndexOutlinePlayer == indexPlayer
					&& ((EnigmaShapedLetter)piecePlayer).Shape.ShapeName == Model.ShapeToFind.ShapeName) {
					OnGoodPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				} else if (piecePlayer is EnigmaSolid 
					&& Model.IndexSolidPlayer == indexPlayer
					&& ((EnigmaShapedLetter)piecePlayer).Shape.ShapeName == Model.ShapeToFind.ShapeName) {
					OnGoodPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				} else {
					OnWrongPieceRead (indexPlayer, Model.AllLettersLibrary.GetEnigmaLetter (piece.id));
				}
			}
		}
	}
}

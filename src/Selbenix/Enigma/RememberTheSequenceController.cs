/*
 * Runs the rules of the remember-the-sequence activity. Pieces read by either letter sequence go
 * to one handler, which places outline letters in model slots during the model phase and solid
 * letters in reproduction slots afterwards. Once every slot of the current phase is filled, input
 * is locked and the model advances. When both sequences are full, a view update scores them slot
 * by slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Selbenix.M_Detection;

namespace Selbenix.Enigma
{
	public class RememberTheSequenceController : ActivityController
	{
		public RememberTheSequenceView View { get; private set; }
		public RememberTheSequenceModel Model { get; private set; }

		protected override void HookInitController ()
		{
			View = ActivityView as RememberTheSequenceView;
			// Both sequences share one handler, and the zone argument tells which stamp box was
			// hit.
			View.ModelLetterSequenceComponent.letterSequence.onPieceRead += OnPieceRead;
			View.ReproductionLetterSequenceComponent.letterSequence.onPieceRead += OnPieceRead;
		}

		protected override void HookOnDestroy ()
		{
			View.ModelLetterSequenceComponent.letterSequence.onPieceRead -= OnPieceRead;
			View.ReproductionLetterSequenceComponent.letterSequence.onPieceRead -= OnPieceRead;
		}

		protected override void HookOnViewInit ()
		{
			Model = ActivityModel as RememberTheSequenceModel;
		}

        protected override void HookOnViewUpdate()
        {
			if (Model.IsActivityEnded)
			{
				EvaluateReproduction(Model.ModelMemorySequence, Model.ReproductionMemorySequence);
			}
        }

        protected virtual void OnPieceRead (IDetectionHandler zone, AbstractPiece piece)
		{
			if (CanDetectInputs)
			{
				// Maps the piece id to a letter from the library for the current difficulty.
				var letter = Model.LetterLibrary.GetEnigmaLetter (piece.id);

				if (Model.IsOnModelPhase)
				{
					// The stamp box and its memory slot are both matched by detection handler. A
					// zone from the other sequence matches neither, so nothing is placed.
					var receptacleChild = View.ModelLetterSequenceComponent.letterSequence.StampBoxes.FirstOrDefault(s => s.detectionHandler == zone);
					var memory = Model.ModelMemorySequence.FirstOrDefault(m => m.stampBox.detectionHandler == zone);
					if (receptacleChild != null && memory != null)
					{
						if (Model.LetterLibrary.EnigmaOutlines.Contains(letter))
						{
							View.HandlePiece(View.ModelLetterSequenceComponent, receptacleChild, letter, true);
							memory.content = (EnigmaOutline)letter;
						}
						else
						{
							View.HandlePiece(View.ModelLetterSequenceComponent, receptacleChild, letter, false);
							// A wrong letter empties the slot, so the phase cannot complete until
							// a valid letter replaces it.
							memory.content = null;
						}
					}

					if (Model.ModelMemorySequence.All(m => m.content != null))
					{
						// Locking input before UpdateModel stops further reads landing while the
						// phase switches. In this class only HookOnViewEnd sets it back.
						CanDetectInputs = false;
						Model.UpdateModel();
					}
				}
				else
				{
					var receptacleChild = View.ReproductionLetterSequenceComponent.letterSequence.StampBoxes.FirstOrDefault(s => s.detectionHandler == zone);
					var memory = Model.ReproductionMemorySequence.FirstOrDefault(m => m.stampBox.detectionHandler == zone);
					if (receptacleChild != null && memory != null)
					{
						if (Model.LetterLibrary.EnigmaSolids.Contains(letter))
						{
							View.HandlePiece(View.ReproductionLetterSequenceComponent, receptacleChild, letter, true);
							memory.content = (EnigmaSolid)letter;
						}
						else
						{
							View.HandlePiece(View.ReproductionLetterSequenceComponent, receptacleChild, letter, false);
							memory.content = null;
						}
					}

					if (Model.ReproductionMemorySequence.All(m => m.content != null))
					{
						CanDetectInputs = false;
						Model.UpdateModel();
					}
				}
			}
		}

		private void EvaluateReproduction(IEnumerable<MemoryComponent> model, IEnumerable<MemoryComponent> reproduction)
		{
			// Defaults to a reproduction win, and any slot whose shapes differ flips both flags.
			// For model A,B,C and reproduction A,X,C, slots 0 and 2 are validated, slot 1 is
			// invalidated and the model player wins.
			Model.HasModelPlayerWon.boolean = false;
			Model.HasReproductionPlayerWon.boolean = true;
			if (model.Count() == reproduction.Count())
			{
				for (int i = 0, count = model.Count(); i < count; i++)
				{
					if (model.ElementAt(i).content.Shape == reproduction.ElementAt(i).content.Shape)
					{
						Model.PointsManager.ValidatePoint(reproduction.ElementAt(i));
					}
					else
					{
						Model.PointsManager.InvalidatePoint(reproduction.ElementAt(i));
						Model.HasModelPlayerWon.boolean = true;
						Model.HasReproductionPlayerWon.boolean = false;
					}
				}
			}
		}

		protected override void HookOnViewEnd ()
		{
			CanDetectInputs = true;
			Model.ResetMemorySequences();
		}
	}
}

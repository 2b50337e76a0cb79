/*
 * Routes pieces read by detection zones into the train round's rules. Each read is tied to a
 * player through its stamp box's detection handler, turned into a letter, and checked against the
 * colour and shape of the current wagon (or the tutorial targets on the first tutorial iteration).
 * A good read records which player supplied the colour or the shape, and once both are found the
 * wagon's face is stored, its element is validated, input stops and the good answer is handled.
 * OnElementLeave counts every wagon element that passes and clears state on a missed one. It ends
 * the activity when the model reports the end.
 */
using Selbenix.M_Detection;

using UnityEngine;

namespace Selbenix.Enigma
{
    public class TrainOfShapesController : LetterSequenceController
    {
        public TrainOfShapesView View
        { get; private set; }

        public TrainOfShapesModel Model
        { get; private set; }
        
        protected override void HookInitController()
        {
            base.HookInitController();
            View = this.ActivityView as TrainOfShapesView;
            // The handler added here is removed in HookOnDestroy; both need the same method.
            View.onPieceRead += OnPieceRead;
        }

        protected override void HookOnDestroy()
        {
            base.HookOnDestroy();
            View.onPieceRead -= OnPieceRead;
        }

        protected override void HookOnViewInit()
        {
            base.HookOnViewInit();
            Model = this.ActivityModel as TrainOfShapesModel;
        }

        protected override void HookOnViewUpdate()
        {
            base.HookOnViewUpdate();
        }

        protected override void OnGoodPieceRead(int index, EnigmaLetter enigmaLetter)
        {
            // A good read clears the run of successive errors kept by the help manager.
            Model.HelpManager.ResetCounter();
            View.HandlePiece(index, enigmaLetter, true);

            if 
            (
                Model.IsColorFound &&
                Model.IsShapeFound
            )
            {
                // Marking the element valid moves FunnyFaceWagonComponentToFind on to the next
                // visible wagon that is not yet valid.
                Model.FoundFunnyFace = Model.FunnyFaceWagonComponentToFind.funnyFace;
                Model.FunnyFaceWagonComponentToFind.validatedElement.IsValid = true;
                // Input stops before the answer is handled, so no further piece is judged
                // meanwhile.
                CanDetectInputs = false;
                HandleGoodAnswer();
            }
        }

        protected override void OnWrongPieceRead(int index, EnigmaLetter enigmaLetter)
        {
            // The error counter goes up before HandlePiece because the view reads HasToTriggerHelp
            // inside that call.
            Model.HelpManager.CounterSuccessiveErrors++;
            CanDetectInputs = false;
            View.HandlePiece(index, enigmaLetter, false);
            HandleWrongAnswer();
        }

        /// <summary>
        /// Only the two tutorial player indices are judged here; a read from any other player is
        /// ignored. The colour player must match ColorTuto and the solid player SolidTuto.
        /// </summary>
        private void OnPieceReadTuto(int index, AbstractPiece piece)
        {
            if (index == Model.IndexPlayerTutoColor)
            {
                if (Model.AllLettersLibrary.GetEnigmaLetter(piece.id) == Model.ColorTuto)
                {
                    Model.IndexColorFound = index;
                    Model.IsColorFound = true;
                    OnGoodPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                }
                else
                {
                    OnWrongPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                }
            }
            else if (index == Model.IndexPlayerTutoSolid)
            {
                if (Model.AllLettersLibrary.GetEnigmaLetter(piece.id) == Model.SolidTuto)
                {
                    Model.IndexShapeFound = index;
                    Model.IsShapeFound = true;
                    OnGoodPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                }
                else
                {
                    OnWrongPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                }
            }
        }

        protected override void OnPieceRead(IDetectionHandler zone, AbstractPiece piece)
        {
            if (CanDetectInputs && piece is LetterPiece && zone is SimpleDetectionHandler)
            {
                SimpleDetectionHandler detectionZone = zone as SimpleDetectionHandler;
                int index = View.PlayerComponents.Find(p => p.stampBox.detectionHandler == detectionZone).indexPlayer;
                EnigmaLetter enigmaLetter = Model.AllLettersLibrary.GetEnigmaLetter(piece.id);

                // A player who already supplied the colour or the shape loses it before the new
                // piece is judged. For example, if player 2 held the colour and now shows a shape,
                // the colour flag is cleared first.
                if (Model.IndexColorFound == index)
                {
                    Model.IndexColorFound = 0;
                    Model.IsColorFound = false;
                }
                else if (Model.IndexShapeFound == index)
                {
                    Model.IndexShapeFound = 0;
                    Model.IsShapeFound = false;
                }
                if (Model.IterationIndex == 0 && Model.IsTutorialOn.CurrentPlayerPref)
                {
                    // TUTO LOGIC
                    OnPieceReadTuto(index, piece);
                }
                else
                {
                    // TRUE LOGIC
                    if (enigmaLetter is EnigmaShapedLetter && !Model.FunnyFaceWagonComponentToFind.Equals(new FunnyFaceWagonComponent()))
                    {
                        // A matching shape counts only while no shape is held, so a second shape
                        // from another player is judged wrong.
                        if (((EnigmaShapedLetter)enigmaLetter).Shape == Model.FunnyFaceWagonComponentToFind.colorShapeCombination.Shape && !Model.IsShapeFound)
                        {
                            Model.IndexShapeFound = index;
                            Model.IsShapeFound = true;
                            OnGoodPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                        }
                        else
                        {
                            OnWrongPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                        }
                    }
                    else if (enigmaLetter is EnigmaColor && !Model.FunnyFaceWagonComponentToFind.Equals(new FunnyFaceWagonComponent()))
                    {
                        // Colours are matched by Id.
                        if (enigmaLetter.Id == Model.FunnyFaceWagonComponentToFind.colorShapeCombination.EnigmaColor.Id && !Model.IsColorFound)
                        {
                            Model.IndexColorFound = index;
                            Model.IsColorFound = true;
                            OnGoodPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                        }
                        else
                        {
                            OnWrongPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                        }
                    }
                    else
                    {
                        // Any letter that is neither a shaped letter nor a colour is a wrong read.
                        OnWrongPieceRead(index, Model.AllLettersLibrary.GetEnigmaLetter(piece.id));
                    }
                }
            }
        }

        /// <summary>
        /// Every element that leaves adds a point set, valid or not. With NumberMaxIterations 5,
        /// five wagons leaving ends the activity even if some were missed.
        /// </summary>
        public void OnElementLeave(RectTransformElement element)
        {
            Model.NumberPointsSet++;
            if (element is ValidatedRectTransformElement)
            {
                View.MarkPointProgressBar(element as ValidatedRectTransformElement);

                // A wagon that leaves unvalidated clears both win flags and any half-found colour
                // or shape. Nothing in this class sets the flags back to true.
                if (!((ValidatedRectTransformElement)element).IsValid)
                {
                    Model.HasLeftPlayerWon.boolean = false;
                    Model.HasRightPlayerWon.boolean = false;
                    Model.IndexColorFound = 0;
                    Model.IndexShapeFound = 0;
                    Model.IsColorFound = false;
                    Model.IsShapeFound = false;
                    View.OnWrongAnswerEvents.Invoke();
                }
            }

            if (Model.IsActivityEnded)
            {
                EndActivity();
            }
        }

        /// <summary>
        /// Resets iteration, point count and every wagon when the view ends.
        /// </summary>
        protected override void HookOnViewEnd()
        {
            Model.ResetEndGame();
        }
    }
}

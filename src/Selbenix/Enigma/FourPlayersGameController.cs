/*
 * Runs a two-team letter game in which every player's stamp box zone reports pieces. The
 * controller maps the zone to its player, looks up the letter and asks that player's team to
 * validate it. A valid letter is shown on the player's box. When it completes the team's
 * combination, that team is recorded as winner and HandleGoodAnswer updates the model, after which
 * the base flow starts a new round or ends. An invalid letter disables input, shows shake feedback
 * and goes through the base wrong-answer counting.
 */
using Selbenix.M_Detection;
using UnityEngine;
using System.Linq;
namespace Selbenix.Enigma
{
    public class FourPlayersGameController : LetterSequenceController
    {
        public FourPlayersGameView View { get; private set; }
        public FourPlayersGameModel Model { get; private set; }

        protected override void HookInitController()
        {
            base.HookInitController();

            // A view of another type yields null here, and the next line would then fail.
            View = ActivityView as FourPlayersGameView;
            // Through the view's custom event, this one handler is attached to every player's
            // detection handler.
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

            // Model is only set once the view reports init; input stays disabled until the
            // following setup, so OnPieceRead never runs before this.
            Model = ActivityModel as FourPlayersGameModel;
        }
        /// <summary>
        /// Left empty, so no extra setup work is done; the base callback still re-enables input.
        /// </summary>
        protected override void HookOnViewSetUp()
        {

        }
        protected override void HookOnViewUpdate()
        {
            // Winners are flagged here, before the base callback checks IsActivityEnded and runs
            // the end sequence.
            if (Model.IsActivityEnded) Model.SetWinners();
        }
        protected override void HookOnViewEnd()
        {
            base.HookOnViewEnd();
            // Validation counts are cleared only after the end sequence has finished.
            Model.ResetEndGame();
        }

        protected override void OnGoodPieceRead(int index, EnigmaLetter enigmaLetter)
        {
            View.HandlePiece(index, enigmaLetter, true);
        }
        protected override void OnWrongPieceRead(int index, EnigmaLetter enigmaLetter)
        {
            // Disabled here because this path does not go through HandleAnswer, which normally
            // clears the flag.
            CanDetectInputs = false;
            View.HandlePiece(index, enigmaLetter, false);
            HandleWrongAnswer();
        }
        protected override void OnPieceRead(IDetectionHandler zone, AbstractPiece piece)
        {
            // Non-letter pieces and pieces arriving while input is off are ignored; a valid letter
            // leaves input on, so players keep stamping.
            if (piece is LetterPiece && CanDetectInputs)
            {
                var detectionZone = zone as SimpleDetectionHandler;
                // List.Find on this struct list returns a default PlayerComponent when no player
                // owns the zone.
                PlayerComponent p = View.PlayerComponents.Find(c => c.stampBox.detectionHandler == detectionZone);
                EnigmaLetter letter = Model.AllLettersLibrary.GetEnigmaLetter(piece.id);

                // The player's team decides which combination is checked; a player in neither team
                // is ignored.
                if (Model.Team1.Contains(p))
                {
                    if (Model.Team1.TryValidateLetter(letter, p))
                    {
                        OnGoodPieceRead(p.indexPlayer, letter);

                        if (Model.Team1.IsCombinationFound())
                        {
                            // Input stops so no piece is taken between the completed combination
                            // and the next setup; IndexWinningTeam tells the model's update which
                            // team to credit.
                            CanDetectInputs = false;
                            Model.IndexWinningTeam = Model.Team1.IndexTeam;
                            HandleGoodAnswer();
                        }
                    }
                    else OnWrongPieceRead(p.indexPlayer, letter);
                }
                else if (Model.Team2.Contains(p))
                {
                    if (Model.Team2.TryValidateLetter(letter, p))
                    {
                        OnGoodPieceRead(p.indexPlayer, letter);

                        if (Model.Team2.IsCombinationFound())
                        {
                            CanDetectInputs = false;
                            Model.IndexWinningTeam = Model.Team2.IndexTeam;
                            HandleGoodAnswer();
                        }
                    }
                    else OnWrongPieceRead(p.indexPlayer, letter);
                }
            }
        }

        /// LETTER - SHAPE COMBINATION
        protected override void HandleGoodAnswer()
        {
            base.HandleGoodAnswer();
        }
        protected override void HandleWrongAnswer()
        {
            // Logs every wrong letter.
            UnityEngine.Debug.Log("MAUVAISE LETTER");
            base.HandleWrongAnswer();
        }

    }
}

/*
 * Intermediate controller for letter games. It turns several base lifecycle hooks into no-ops and
 * adds empty virtual callbacks for piece reads, good and wrong pieces, and pieces leaving a zone.
 * Subclasses fill these callbacks in.
 */
using Selbenix.M_Detection;

namespace Selbenix.Enigma
{
    public abstract class LetterSequenceController : ActivityController
    {
        /// <summary>
        /// Subclasses calling these base hooks get no work done.
        /// </summary>
        protected override void HookInitController() { }
        protected override void HookOnDestroy() { }
        protected override void HookOnViewSetUp() { }
        protected override void HookOnViewUpdate() { }

        protected virtual void OnGoodPieceRead(int index, EnigmaLetter enigmaLetter) { }
        protected virtual void OnWrongPieceRead(int index, EnigmaLetter enigmaLetter) { }
        protected virtual void OnPieceRead(IDetectionHandler zone, AbstractPiece piece) { }
        protected virtual void OnPieceLeave(IDetectionHandler zone, AbstractPiece piece) { }

        protected override void HandleGoodAnswer()
        {
            base.HandleGoodAnswer();
        }
    }
}

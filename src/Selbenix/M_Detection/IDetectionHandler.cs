/*
 * Defines a handler that is told when a piece is read and when it leaves, plus a delegate type
 * that passes both the reporting handler and the piece, so one callback can serve several sources.
 */
using Selbenix.Checkers;

namespace Selbenix.M_Detection
{

    #region IDetectionHandler
    /// <summary>
    /// A handler of detections (read and leave)
    /// </summary>
    public interface IDetectionHandler
    {
        #region Methods
        void handlePieceRead(AbstractPiece _piece);
        void handlePieceLeave(AbstractPiece _piece);
        #endregion
    }

    public delegate void SimpleDetectionHandlerAction(IDetectionHandler _source, AbstractPiece _detectedPiece);
    #endregion
}

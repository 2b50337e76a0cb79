using UnityEngine;

namespace Selbenix.M_Detection
{
    public class LetterUpsideDownHandler : MonoBehaviour, IDetectionHandler
    {
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceReadEvent;
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceLeaveEvent;

        public void handlePieceRead(AbstractPiece _piece)
        {
            onPieceReadEvent.Invoke(this, UpsideDownLogic(_piece));
        }

        public void handlePieceLeave(AbstractPiece _piece)
        {
            onPieceLeaveEvent.Invoke(this, UpsideDownLogic(_piece));
        }

        private AbstractPiece UpsideDownLogic(AbstractPiece _piece)
        {
            // The detection keeps the piece it sends; the swapped id goes on a copy
            _piece = _piece.copy();

            // If this is a Letter p/d and is set as UpsideDown (RFID)
            if (_piece.id.isEqual("p") || _piece.id.isEqual("d"))
            {
                if (_piece.isUpsideDown())
                {
                    // Then return d if asked piece is p, or p if asked piece is d
                    _piece.id = _piece.id.isEqual("d") ? "p" : "d";
                }
            }

            // If this is a Letter q/b and is set as UpsideDown (RFID)
            if (_piece.id.isEqual("q") || _piece.id.isEqual("b"))
            {
                if (_piece.isUpsideDown())
                {
                    // Then return b if asked piece is q, or q if asked piece is b
                    _piece.id = _piece.id.isEqual("b") ? "q" : "b";
                }
            }

            return _piece;
        }
    }

    public class NumberUpsideDownHandler : MonoBehaviour, IDetectionHandler
    {
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceReadEvent;
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceLeaveEvent;

        public void handlePieceRead(AbstractPiece _piece)
        {
            onPieceReadEvent.Invoke(this, UpsideDownLogic(_piece));
        }

        public void handlePieceLeave(AbstractPiece _piece)
        {
            onPieceLeaveEvent.Invoke(this, UpsideDownLogic(_piece));
        }

        private AbstractPiece UpsideDownLogic(AbstractPiece _piece)
        {
            // The detection keeps the piece it sends; the swapped id goes on a copy
            _piece = _piece.copy();

            // If this is a number 6/9 (with corresponding UpsideDown state (RFID))
            if (_piece.id.isEqual("6", false) || _piece.id.isEqual("9", false))
            {
                if (_piece.isUpsideDown())
                {
                    // Returns nine if asked piece is six or vice-versa
                    _piece.id = _piece.id.isEqual("6", false) ? "9" : "6";
                }
            }

            return _piece;
        }
    }

    public class SimpleDetectionHandler : MonoBehaviour, IDetectionHandler
    {
        public event SimpleDetectionHandlerAction onPieceRead;
        public event SimpleDetectionHandlerAction onPieceLeave;

        public void handlePieceRead(AbstractPiece _piece)
        {
            if (onPieceRead != null)
            {
                onPieceRead(this, _piece);
            }
        }

        public void handlePieceLeave(AbstractPiece _piece)
        {
            if (onPieceLeave != null)
            {
                onPieceLeave(this, _piece);
            }
        }
    }

    [System.Serializable]
    public class UnityDetectionHandlerEvent : UnityEngine.Events.UnityEvent<IDetectionHandler, AbstractPiece> { }

    public class UnityDetectionHandler : MonoBehaviour, IDetectionHandler
    {
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceReadEvent;
        [SerializeField]
        private UnityDetectionHandlerEvent onPieceLeaveEvent;

        public void handlePieceRead(AbstractPiece _piece)
        {
            onPieceReadEvent.Invoke(this, _piece);
        }

        public void handlePieceLeave(AbstractPiece _piece)
        {
            onPieceLeaveEvent.Invoke(this, _piece);
        }
    }
}

/*
 * Base for analysers that turn the current touches into recognised pieces.
 * getDetectedPiecesFromRealTouches resets per-call state, stores the touches, then lets the
 * subclass's fillDetectedPieces populate detectedPieces, which it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Detection.Core
{
    public abstract class AbstractPieceAnalyse
    {
        public event Action<List<Touch>, AbstractPiece, Type> callbackOnPieceRecognized;

        protected List<AbstractPiece> selbenixPieces;
        protected List<AbstractPiece> detectedPieces;

        protected IEnumerable<Touch> detectedTouches;
        protected List<Touch> usedTouches;

        /// <summary>
        /// Catalogue of pieces this analyser can recognise; DetectionHandler keys its per-piece
        /// handler lists by their ids.
        /// </summary>
        public IEnumerable<AbstractPiece> selbenixAvailablePieces
        {
            get { return this.selbenixPieces.AsEnumerable(); }
        }

        protected AbstractPieceAnalyse()
        {
            this.selbenixPieces = new List<AbstractPiece>();
            this.detectedPieces = new List<AbstractPiece>();
            this.detectedTouches = new List<Touch>();

            this.usedTouches = new List<Touch>();
        }

        public IEnumerable<AbstractPiece> getDetectedPiecesFromRealTouches(IEnumerable<Touch> _touches)
        {
            this.detectedTouches = _touches;
            this.usedTouches.Clear();
            // Cleared before fillDetectedPieces so results never carry over between calls; the
            // returned list is this same instance, so callers must copy it before calling again.
            this.detectedPieces.Clear();
            this.fillDetectedPieces();

            return this.detectedPieces;
        }

        protected abstract void fillDetectedPieces();

        /// <summary>
        /// Raises callbackOnPieceRecognized only when something has subscribed.
        /// </summary>
        protected void callOnPieceRecognized(List<Touch> _touches, AbstractPiece _piece, Type _type)
        {
            if (this.callbackOnPieceRecognized == null) return;

            this.callbackOnPieceRecognized(_touches, _piece, _type);
        }
    }
}

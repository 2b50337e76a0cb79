/*
 * Turns both piece reading and drag-and-drop on this object into one onPieceRead event carrying
 * this card and a Piece. Awake requires an AreaReadingPieces and a DropArea, throwing when either
 * is missing, and subscribes to both. A drop is converted into a PieceLetter built from the
 * dragged object's UI Text, so listeners handle drops like read pieces.
 */
using System;
using Selbenix.Framework;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    [RequireComponent(typeof(AreaReadingPieces), typeof(DropArea))]
    public class PieceReadCard : LiteracyCard
    {
        public AreaReadingPieces areaReadingPiece { get; private set; }

        //--------------------------------------------------------------------------
        private DropArea dropArea;

        //--------------------------------------------------------------------------
        public event Action<PieceReadCard, Piece> onPieceRead = default;

        //--------------------------------------------------------------------------
        protected virtual void Awake()
        {
            areaReadingPiece = GetComponent<AreaReadingPieces>();

            if (areaReadingPiece == null)
                throw new MissingComponentException("Area Reading Piece Missing");

            dropArea = GetComponent<DropArea>();

            if (dropArea == null)
                throw new MissingComponentException("Drop Area Missing");

            // Both sources feed triggerOnPieceRead, which raises the event only when it has a
            // listener.
            areaReadingPiece.onPieceRead += triggerOnPieceRead;
            dropArea.onDrop              += triggerOnDrop;
        }

        //--------------------------------------------------------------------------
        public virtual void triggerOnPieceRead(Piece _piece)
        {
            if (onPieceRead != null)
            {
                onPieceRead(this, _piece);
            }
        }

        //--------------------------------------------------------------------------
        private void triggerOnDrop(Draggable _drag)
        {
            // The letter's name is the dragged object's Text content. isFromDraggable lets
            // listeners tell it apart from a detected piece.
            triggerOnPieceRead(new PieceLetter()
                {
                    name             = _drag.GetComponent<UnityEngine.UI.Text>().text,
                    isFromDraggable  = true
                }
            );
        }
    }
}

/*
 * Base card that combines a ClickableCard and a PieceReadCard on one object and re-raises their
 * events with itself as sender. Awake fetches both, throwing when either is missing, and OnDestroy
 * removes the handlers it added. Piece reads are relayed as they arrive. A click is relayed only
 * while the piece detector reports no found pieces.
 */
using System;
using UnityEngine;
using System.Linq;

namespace Selbenix.M_Literacy.Activities
{
    [RequireComponent(typeof(ClickableCard), typeof(PieceReadCard))]
	public class PieceReadClickableCard : LiteracyCard
	{
	    public ClickableCard clickableCard { get; private set; }

	    //--------------------------------------------------------------------------
	    public PieceReadCard pieceReadCard { get; private set; }

	    //--------------------------------------------------------------------------
	    public event Action<PieceReadClickableCard> onClick = default;

	    //--------------------------------------------------------------------------
	    public event Action<PieceReadClickableCard, Piece> onPieceRead = default;

	    //--------------------------------------------------------------------------
	    protected virtual void Awake()
		    {
			    clickableCard = GetComponent<ClickableCard>();

			    if (clickableCard == null)
			    {
				    throw new MissingComponentException("ClickableCard Missing !");
			    }

			    pieceReadCard = GetComponent<PieceReadCard>();

			    if (pieceReadCard == null)
			    {
				    throw new MissingComponentException("PieceReadCard Missing !");
			    }

			    // Subscribed in Awake and removed in OnDestroy, so subclasses overriding either
			    // method should call the base version.
			    clickableCard.onClick      += triggerOnClick;
			    pieceReadCard.onPieceRead  += triggerOnPieceRead;
		    }

	    //--------------------------------------------------------------------------
	    protected virtual void OnDestroy()
	    {
		    clickableCard.onClick -= triggerOnClick;
		    pieceReadCard.onPieceRead -= triggerOnPieceRead;
	    }

	    //--------------------------------------------------------------------------
	    protected virtual void triggerOnPieceRead(PieceReadCard _card, Piece _piece)
	    {
		    if (onPieceRead != null)
		    {
			    onPieceRead(this, _piece);
		    }
	    }

	    //--------------------------------------------------------------------------
	    protected virtual void triggerOnClick(ClickableCard _card)
	    {
		    // While any piece is detected on the card, clicks are ignored so a click does not
		    // compete with a piece being read.
		    if (pieceReadCard.areaReadingPiece.pieceDetector.GetFoundPieces().Any())
			    return;

		    if (onClick != null)
		    {
			    onClick(this);
		    }
		}
	}
}

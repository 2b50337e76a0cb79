/*
 * Checks whether a stamped piece matches the grapheme of the write card it landed on. On every
 * check with a write card and a piece, the card and the piece name are recorded on the view, so a
 * wrong answer can later be shown on that card.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Grapheme
{
	public class WriteGraphemeController : WriteController
	{
		#region Methods

		protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			bool result = false;

			if (_card is WriteCard && _piece != null)
			{
				WriteCard card = _card as WriteCard;
				// Recorded before the comparison, right or wrong, because displayStampedGrapheme
				// reads triggeredCard and stampedGrapheme to show what was stamped.
				this.view.triggeredCard = card;
				this.view.stampedGrapheme = _piece.name;
				result = _piece.name.isEqual(card.element.grapheme, false);
			}

			return (result);
		}

		#endregion // End Methods
	}
}

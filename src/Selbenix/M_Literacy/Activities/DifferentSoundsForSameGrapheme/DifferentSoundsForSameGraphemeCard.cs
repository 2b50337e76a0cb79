/*
 * Draggable card that also initializes an inner clickable card with its element's word, so the
 * word can be tapped for its audio.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme
{
	public class DifferentSoundsForSameGraphemeCard : DraggableCard
	{
		[Header ("Different Sounds For Same Grapheme Card Components")]
		[SerializeField] private ClickableCard _clickableCard;

		public ClickableCard clickableCard { get { return _clickableCard; } }

		public override void init (ElementToFind _element)
		{
			base.init (_element);
			clickableCard.init (_element.word);
		}


	}
}

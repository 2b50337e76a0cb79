/*
 * A card that can be dragged and that shows the word of the ElementToFind it carries. init must
 * run before the draggable property or hasToFollowFinger are used, because that is where the
 * Draggable component is fetched and checked. displayCard shows or hides the card's text and image
 * together.
 */
using Selbenix.Framework;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
	[RequireComponent(typeof(Draggable))]
	public class DraggableCard : LiteracyCard
	{
		[SerializeField]
		public NorvovelText _txtCard = default;

		[SerializeField]
		public NorvovelImage _imgCard = default;

		//--------------------------------------------------------------------------
		private Draggable _draggable = default;

		//--------------------------------------------------------------------------
		public ElementToFind element { get; protected set; }

		//--------------------------------------------------------------------------
		public Draggable draggable => _draggable;

		//--------------------------------------------------------------------------
		protected NorvovelText txtCard => _txtCard;

		protected NorvovelImage imgCard => _imgCard;

		//--------------------------------------------------------------------------
		public virtual void init(ElementToFind _element)
		{
			// Fetched on every init, and it throws instead of continuing without a Draggable.
			_draggable = GetComponent<Draggable>();

			if (draggable == null)
			{
				throw new MissingComponentException("Draggable missing on DraggableCard");
			}

			element         = _element;

			// Only the word's text is set here. imgCard is just enabled or disabled by
			// displayCard.
			txtCard.text = element.word.value;
		}

		//--------------------------------------------------------------------------
		public void displayCard(bool _display)
		{
			txtCard.enabled = _display;
			imgCard.enabled = _display;
		}

		//--------------------------------------------------------------------------
		public void hasToFollowFinger(bool _hasToFollowFinger)
		{
			draggable.hasToFollow = _hasToFollowFinger;
		}
	}
}

/*
 * A drop target card that carries an ElementToFind and reports drops of DraggableCard objects. In
 * Awake it subscribes to the required DropArea, and in OnDestroy it unsubscribes. Each drop is
 * turned into an onDropArea event with this card and the dropped card. Drops of objects without a
 * DraggableCard, or drops with no listener, are ignored.
 */
using System;
using Selbenix.Framework;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
	[RequireComponent(typeof(DropArea))]
	public class DropAreaCard : LiteracyCard
	{
		public ElementToFind element { get; protected set; }

		//--------------------------------------------------------------------------
		public DropArea _drop { get; private set; }
		
		//--------------------------------------------------------------------------
		protected DropArea drop => _drop;

		//--------------------------------------------------------------------------
		public event Action<DropAreaCard, DraggableCard> onDropArea = default;

		//--------------------------------------------------------------------------
		protected virtual void Awake()
		{
			_drop = GetComponent<DropArea>();

			if (drop == null)
			{
				throw new MissingComponentException("DropArea missing on DropAreaCard");
			}

			// This subscription is why OnDestroy must remove the same handler.
			drop.onDrop += onDrop;
		}

		//--------------------------------------------------------------------------
		protected virtual void OnDestroy()
		{
			drop.onDrop -= onDrop;
		}

		//--------------------------------------------------------------------------
		public void init(ElementToFind _element)
		{
			element = _element;
		}

		//--------------------------------------------------------------------------
		protected void onDrop(Draggable _draggable)
		{
			// Drops of anything that is not a DraggableCard are ignored.
			var card = _draggable.GetComponent<DraggableCard>();

			if (card != null && onDropArea != null)
			{
				onDropArea(this, card);
			}
		}
	}
}

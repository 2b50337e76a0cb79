/*
 * Gives the card's reverse as a parameterless method on a separate object that requires an
 * Animator, calling the serialized card.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
	[RequireComponent(typeof(Animator))]
	public class WordPieceReadClickableCardAnimation : MonoBehaviour
	{
		[SerializeField]
		private WordPieceReadClickableCard card = default;

		//--------------------------------------------------------------------------
		public void triggerReverse()
		{
			card.reverse();
		}
	}
}

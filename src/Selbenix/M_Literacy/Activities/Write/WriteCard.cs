using System.Collections;
using Selbenix.M_Literacy.Activities.WhatIs;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Activities.Write
{
	/// <summary>
	/// Display image and grapheme transparently
    /// Handles events and changes behaviours according to the result
	/// </summary>
    public class WriteCard : PieceReadClickableCard
    {
		/// <summary>
		/// The grapheme displayed
		/// </summary>
		[Header("Grapheme Components")]
		[SerializeField] NorvovelText _txtGrapheme;
		protected NorvovelText txtGrapheme { get { return _txtGrapheme; } }

		/// <summary>
		/// The illustrated image of the word
		/// </summary>
		[Header("Card Components")]
		[SerializeField] NorvovelImage _imgCard;
		protected NorvovelImage imgCard { get { return _imgCard; } }

		/// <summary>
		/// The animator of card
		/// </summary>
		[SerializeField] AnimatorComponent _animator;
		public AnimatorComponent animator { get { return _animator; } }
		
		/// <summary>
		/// The word and grapheme linked with user response
		/// </summary>
		public ElementToFind element { get; protected set; }
		public int index { get; protected set; }

		/// <summary>
		/// Can the user interact (only clickable) with this card
		/// </summary>
		bool interactable;
		/// <summary>
		/// The card state
		/// </summary>
		WriteCardState state { get; set; }
		
		public virtual void init (int _index, ElementToFind _element, Sprite _spriteCard)
		{
			interactable = true;
			index = _index;
			element = _element;
			changeGrapheme(string.Empty);
			imgCard.color = Color.white;
			imgCard.setSprite(_spriteCard);
			imgCard.SetNativeSize();
		}
		
		/// <summary>
		/// Triggered when the user stamps something on the card
		/// Only if card is interactable
		/// </summary>
		protected override void triggerOnPieceRead(PieceReadCard _card, Piece _piece)
		{
			if (interactable) {
				base.triggerOnPieceRead(_card, _piece);
			}
		}

		/// <summary>
		/// Display the grapheme with hightlight transparency.
		/// interactable is disabled if we displayed true grapheme (not help).
		/// to prevent to send a wrong answer.
		/// </summary>
		public virtual void displayGraphemeToFind(bool _isHelp = false)
		{
			if (_isHelp) {
				txtGrapheme.text = LiteracyUtility.getColoredGrapheme(element.grapheme, 0.4f);
			} else {
				interactable = false;
				txtGrapheme.text = LiteracyUtility.getColoredGrapheme(element.grapheme, 1f);
			}
		}

		/// <summary>
		/// Display a grapheme transparently
		/// </summary>
		public virtual void changeGrapheme(string _grapheme, float _alpha = 1f)
		{
			txtGrapheme.text = LiteracyUtility.getColoredGrapheme(_grapheme, _alpha);
		}

		/// <summary>
		/// Change the state of card according to window activity
		/// </summary>
		public virtual void changeState(WriteCardState _state)
		{
			state = _state;
			switch (state)
			{
				case WriteCardState.Normal:
					imgCard.color = Color.white;
				break;
				case WriteCardState.Active:
					imgCard.color = ColorLibrary.activeCardColor;
				break;
			}
		}

		/// <summary>
		/// Plays animation in card matching with user status
		/// </summary>
		public virtual void playAnimation(ComponentAnimation _animation)
		{
			if (_animation == ComponentAnimation.ErrorKK) {
				StartCoroutine(resetColor(imgCard.color));
				imgCard.color = ColorLibrary.wrongCardColor;
			}

			animator.playAnimation(_animation);
		}

		private IEnumerator resetColor(Color _resetColorToApply)
		{
			yield return new WaitForSeconds(1.2f);
			changeState(state);
		}
    } 
}

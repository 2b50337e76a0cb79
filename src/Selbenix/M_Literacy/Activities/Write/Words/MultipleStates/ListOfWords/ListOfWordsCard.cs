/*
 * Word card for the list-of-words step, showing its word in colour at normal font size. Only the
 * first card, index 0, starts fully opaque; the others are faded to 0.4 alpha. Activating a card
 * shows it fully opaque, sizes its font by the flag and makes it ignore further clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Selbenix.M_Literacy;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords
{
	public class ListOfWordsCard : ClickableCard
	{
		#region Components

		[Header("List Of Words Card Components")]

		[SerializeField]
		private NorvovelText _txtWord;

		protected NorvovelText txtWord
		{
			get
			{
				return (_txtWord);
			}
		}

		#endregion // End Components

		#region Variables

		/// <summary>
		/// The Range attributes limit both font sizes to 1 to 300 in the inspector.
		/// </summary>
		[SerializeField]
		[Range(1, 300)]
		private int _fontSizeNormal;

		[SerializeField]
		[Range(1, 300)]
		private int _fontSizeActive;

		protected int fontSizeNormal
		{
			get
			{
				return (_fontSizeNormal);
			}
		}

		protected int fontSizeActive
		{
			get
			{
				return (_fontSizeActive);
			}
		}

		/// <summary>
		/// Set in init and cleared by activate; OnPointerClick uses it to drop clicks.
		/// </summary>
		public bool interactable { get; protected set; }

		public int index { get; protected set; }

		#endregion // End Variables

		#region Implementation ClickableCard

		public virtual void init(Word _word, int _index)
		{
			base.init(_word);

			this.index = _index;
			// The first card is fully opaque and the rest faded, marking where reading starts.
			float alpha = index == 0 ? 1f : 0.4f;

			this.txtWord.text = this.word.getColoredWord(alpha);
			this.txtWord.fontSize = fontSizeNormal;

			this.interactable = true;
		}

		/// <summary>
		/// Interaction is turned off whether _active is true or false, so any card passed here can
		/// no longer be clicked.
		/// </summary>
		public virtual void activate(bool _active)
		{
			this.interactable = false;

			this.txtWord.text = this.word.getColoredWord(1f);
			txtWord.fontSize = _active ? fontSizeActive : fontSizeNormal;
		}

		#endregion // End Implementation ClickableCard

		#region Pointer Events

		public override void OnPointerClick(PointerEventData _eventData)
		{
			if (interactable)
			{
				base.OnPointerClick(_eventData);
			}
		}

		#endregion // End Pointer Events
	}
}

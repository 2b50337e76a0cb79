/*
 * A clickable word card that shows either the word's illustration or its colored text, based on
 * the init flag. Both the sprite and the text are loaded at init, so reverse can swap which one is
 * visible and mark the card found. validate replaces the card background sprite, and hookOnInit
 * lets subclasses add setup after init has set everything.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
	using UnityEngine.UI;

    public class WordPieceReadClickableCard : PieceReadClickableCard
	{
		[Header("Word Components")]
		[SerializeField]
		private NorvovelImage _imgWord = default;

		[SerializeField]
		private NorvovelText _txtWord = default;

		[Header("Card Components")]
		[SerializeField]
		private NorvovelImage _imgCard = default;

		[SerializeField]
		private AnimatorComponent _animator = default;

		protected bool displayIllustration;
		protected bool found;

		//--------------------------------------------------------------------------
		public ElementToFind element { get; protected set; }

		//--------------------------------------------------------------------------
		protected NorvovelImage imgWord => _imgWord;

		protected NorvovelText txtWord => _txtWord;

		protected NorvovelImage imgCard => _imgCard;

		public AnimatorComponent animator => _animator;

		public virtual void init(ElementToFind _elem, bool _displayIllustration)
		{
			element             = _elem;
			// Cleared on each init, so a reused card starts unfound until reverse runs.
			found               = false;
			displayIllustration = _displayIllustration;

			imgWord.enabled = displayIllustration;
			txtWord.enabled = !displayIllustration;

			// With text shown, the image is turned half a turn around the vertical axis and the
			// text rotation is reset.
			if (!displayIllustration) {
				imgWord.transform.rotation = new Quaternion(0,-180,0,0);
				txtWord.transform.rotation = Quaternion.identity;
			}

			// Both are filled whatever the display mode, so reverse can show the other side
			// without loading anything.
			txtWord.text = element.word.getColoredWord();
			imgWord.setSprite(element.word.getIllustration());

			hookOnInit();
		}

		//--------------------------------------------------------------------------
		protected virtual void hookOnInit()
		{

		}
		
		//--------------------------------------------------------------------------
		public virtual void validate(Sprite _spriteCardValidated)
		{
			imgCard.setSprite(_spriteCardValidated);
		}
        
		//--------------------------------------------------------------------------
		public virtual void reverse()
		{
			// Shows the side hidden at init. The flags come from displayIllustration, not the
			// current state, so calling it again changes nothing.
			imgWord.enabled = !displayIllustration;
			txtWord.enabled = displayIllustration;
			found = true;
		}
	}
}

/*
 * Base clickable card for discovery: init binds the word and hides the card, display toggles the
 * image (subclasses add their own parts), and validate swaps in the validated sprite.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Discovery
{
	public abstract class DiscoveryCard : ClickableCard
	{
		#region PROPERTIES

		public AnimatorComponent animator => _animator;

		#endregion

		[Header( "Vocabulary Card Components" )]
		[SerializeField]
		private NorvovelImage _imgCard;

		[SerializeField]
		private AnimatorComponent _animator;

		protected NorvovelImage imgCard => _imgCard;

		#region PUBLIC METHODS

		public override void init( Word _word )
		{
			base.init( _word );
			// Cards start hidden so the view can reveal them one at a time.
			display( false );
		}

		#endregion

		#region PUBLIC METHODS

		public virtual void display( bool _display = true )
		{
			imgCard.gameObject.SetActive( _display );
		}

		public virtual void validate( Sprite _spriteCardValidated )
		{
			imgCard.setSprite( _spriteCardValidated );
		}

		#endregion
	}
}

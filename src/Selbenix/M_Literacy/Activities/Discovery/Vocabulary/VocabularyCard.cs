/*
 * Vocabulary card that shows the word's illustration, set on init and shown or hidden together
 * with the base card image.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Discovery.Vocabulary
{
	public class VocabularyCard : DiscoveryCard
	{
		#region ATTRIBUTES

		[ SerializeField]
		private NorvovelImage imgIllustration;

		#endregion

		#region PUBLIC METHODS

		public override void init( Word _word )
		{
			// base.init calls the overridden display(false), so the illustration also starts
			// hidden.
			base.init( _word );

			imgIllustration.setSprite( _word.getIllustration() );
		}

		public override void display( bool _display = true )
		{
			base.display( _display );
			imgIllustration.gameObject.SetActive( _display );
		}

		#endregion
	}
}

/*
 * Sight-word card that adds a text label with the colored sight word, shown and hidden together
 * with the base card image.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Discovery.SightWords
{
	public class SightWordsCard : DiscoveryCard
    {
        #region ATTRIBUTES

        [Header( "Vocabulary Card Components" )]
        [SerializeField]
        private NorvovelText txtCard;

        #endregion

         #region PUBLIC METHODS

        public override void init( Word _word )
        {
            // base.init calls display(false), which runs this class's override, so the label
            // starts hidden too.
            base.init( _word );

            txtCard.text = _word.getColoredSightWord();
        }

        public override void display( bool _display = true )
        {
            base.display( _display );
            txtCard.gameObject.SetActive( _display );
        }

        #endregion
    }
}

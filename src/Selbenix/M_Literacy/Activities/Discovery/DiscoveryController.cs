/*
 * Sends card clicks from the discovery view into the shared answer handling. isGoodAnswer accepts
 * a card when its word equals the model's current word to find, and any other card type is wrong.
 */
namespace Selbenix.M_Literacy.Activities.Discovery
{
	public class DiscoveryController : ActivityController
	{
		#region PROPERTIES

		protected DiscoveryView view { get; private set; }

		#endregion

		#region PROTECTED METHODS

		protected override void hookInitController( Activity _activity )
		{
			view = activityView as DiscoveryView;
			view.onClickCard += onClickCard;
		}

		protected override void hookOnDestroy()
		{
			view.onClickCard -= onClickCard;
		}

		protected virtual void onClickCard( DiscoveryCard _card )
		{
			handleAnswer( _card );
		}

		protected override bool isGoodAnswer( LiteracyCard _card, Piece _piece = null )
		{
			bool goodAnswer = false;
			if ( _card is DiscoveryCard )
			{
				var discoveryCard = _card as DiscoveryCard;
				// Stored before the comparison so the view's right-answer and wrong-answer
				// coroutines both have the card to animate.
				view.clickedCard = discoveryCard;
				goodAnswer = discoveryCard.word == view.model.wordToFind.word;
			}

			return goodAnswer;
		}

		#endregion
	}
}

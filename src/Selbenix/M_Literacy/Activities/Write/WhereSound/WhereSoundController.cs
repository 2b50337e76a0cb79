namespace Selbenix.M_Literacy.Activities.Write.WhereSound
{
    /// <summary>
    /// Control behaviour of Where Sound activity
    /// </summary>
    public class WhereSoundController : WriteController
    {
		protected WhereSoundView viewWhere;

        protected override void hookInitController(Activity _activity)
        {
            base.hookInitController(_activity);
            viewWhere = view as WhereSoundView;
        }

		/// <summary>
		/// Check if user has selected the good word
		/// </summary>
		protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
		{
			bool isGoodAnswer = false;

			if (_piece != null && _card is WriteCard) {
				var writeCard = _card as WriteCard;
				// Save the last triggered card, we will need it mainly to know its position
				viewWhere.triggeredCard = writeCard;
				viewWhere.stampedGrapheme = _piece.name;
				
				isGoodAnswer = _piece.name.isEqual (writeCard.element.grapheme, false) && writeCard.element.grapheme.isEqual (view.model.wordToFind.grapheme, false);
			}

			return isGoodAnswer;
		}
	} 
}

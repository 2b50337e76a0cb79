/*
 * Controller shared by the word-writing activities. A stamp counts only if the piece's name
 * matches the card's grapheme and the piece lands on the view's active card. A correct stamp turns
 * input off and asks the view to validate. When the view raises onValidateCard, the next card
 * becomes active, or the model is updated after the last grapheme.
 */
using System;
using System.Linq;

using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words
{
    public class WriteWordController : WriteController
    {
        protected WriteWordView writeWordView { get; private set; }

        protected override void hookInitController(Activity _activity)
        {
            base.hookInitController(_activity);
            writeWordView = view as WriteWordView;
            writeWordView.onValidateCard += onValidateCard;
        }

        protected override void hookOnDestroy()
        {
            base.hookOnDestroy();
            writeWordView.onValidateCard -= onValidateCard;
        }

        protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
        {
            bool goodAnswer = false;
            if (_piece != null && _card is WriteCard)
            {
                // triggeredCard and stampedGrapheme are recorded even for wrong stamps, because
                // displayStampedGrapheme in the variant views reads them.
                WriteCard card = _card as WriteCard;
                view.triggeredCard = card;
                view.stampedGrapheme = _piece.name;
                // The right grapheme stamped on any card other than the active one is still a
                // wrong answer.
                goodAnswer = _piece.name.isEqual(card.element.grapheme, false) && card.index == view.indexCardActive;
            }
            return goodAnswer;
        }

        protected override void handleGoodAnswer()
        {
            // Input stays off until onValidateCard turns it back on for the next card.
            canDetectInputs = false;
            writeWordView.triggerValidateCard();
        }

        protected virtual void onValidateCard()
        {
            // For a 3-grapheme word, validating card 2 updates the model. Validating card 0 or 1
            // moves to the next card and turns input back on.
            if (writeWordView.model.wordToFind.word.graphemes.Count() - 1 == view.indexCardActive)
            {
                writeWordView.model.updateModel();
            }
            else
            {
                view.indexCardActive += 1;
                canDetectInputs = true;
            }
        }
    }
}

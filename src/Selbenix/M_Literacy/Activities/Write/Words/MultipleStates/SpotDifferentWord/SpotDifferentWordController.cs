/*
 * Controller for the spot-different activity. It listens for word-card clicks from the view and
 * gates every input on the model state. Stamps and write-card clicks reach the base controller
 * only in WriteWord. Word-card clicks count only in FirstStep, and only while inputs are enabled.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord
{
    public class SpotDifferentWordController : WriteWordController
    {
        protected SpotDifferentWordView viewSpot { get; private set; }

        protected override void hookInitController(Activity _activity)
        {
            base.hookInitController(_activity);
            viewSpot = view as SpotDifferentWordView;
            // Subscribed here and removed in hookOnDestroy, so the handler does not outlive the
            // controller.
            viewSpot.onClickSpotWordCard += onClickWordCard;
        }

        protected override void hookOnDestroy()
        {
            base.hookOnDestroy();
            viewSpot.onClickSpotWordCard -= onClickWordCard;
        }

        protected override void handleAnswer(LiteracyCard _card, Piece _piece = null)
        {
            if (viewSpot.modelSpot.state == WriteWordState.WriteWord)
            {
                base.handleAnswer(_card, _piece);
            }
        }

        protected override void onClickWriteCard(WriteCard _card)
        {
            if (viewSpot.modelSpot.state == WriteWordState.WriteWord)
            {
                base.onClickWriteCard(_card);
            }
        }

        /// <summary>
        /// The clicked card is stored on the view before the check. Touching the target word ends
        /// the first step through triggerSwitchState; any other word plays the wrong-answer
        /// feedback. lastActivity gets the click time either way.
        /// </summary>
        protected virtual void onClickWordCard(SpotDifferentWordCard _card)
        {
            if (canDetectInputs && viewSpot.modelSpot.state == WriteWordState.FirstStep)
            {
                lastActivity = Time.time;
                viewSpot.clickedWordCard = _card;
                if (_card.word == viewSpot.modelSpot.wordToFind.word)
                {
                    viewSpot.triggerSwitchState();
                }
                else
                {
                    viewSpot.triggerWrongAnswer();
                }
            }
        }
    }
}

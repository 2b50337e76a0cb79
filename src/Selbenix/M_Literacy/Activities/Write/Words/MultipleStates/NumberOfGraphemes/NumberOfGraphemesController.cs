/*
 * Controls a two-step write-word activity. The first step asks the child to choose between two
 * cards by their number of graphemes, and the second is the usual stamping step.
 * hookInitController caches the view and subscribes to its card-click and step-end events. Clicks
 * go through handleAnswer only while canDetectInputs is true. isGoodAnswer and handleGoodAnswer
 * use their own logic while the model state is FirstStep and defer to WriteWordController
 * afterwards. When the view reports the end of step one, the state switches to WriteWord and input
 * is re-enabled.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes
{
    public class NumberOfGraphemesController : WriteWordController
    {
        protected NumberOfGraphemesView numberOfGraphemesView { get; private set; }

        protected override void hookInitController(Activity _activity)
        {
            base.hookInitController(_activity);
            numberOfGraphemesView = view as NumberOfGraphemesView;
            // Subscribing needs the cast view, so it runs after numberOfGraphemesView is set.
            initStepOne();
        }

        protected override void hookOnDestroy()
        {
            base.hookOnDestroy();
            // Removes the handlers added in initStepOne.
            numberOfGraphemesView.onClickGraphemesCard -= onClickGraphemesCard;
            numberOfGraphemesView.onStepOneFinish -= onStepOneFinish;
        }

        protected void initStepOne()
        {
            numberOfGraphemesView.onClickGraphemesCard += onClickGraphemesCard;
            numberOfGraphemesView.onStepOneFinish += onStepOneFinish;
        }

        protected void onStepOneFinish()
        {
            numberOfGraphemesView.numberOfGraphemesModel.state = WriteWordState.WriteWord;
            numberOfGraphemesView.startWriteStep();
            // Input was turned off in handleGoodAnswer during step one; it is turned back on only
            // after the write step is displayed.
            canDetectInputs = true;
        }

        protected virtual void onClickGraphemesCard(NumberOfGraphemesCard _card)
        {
            if (canDetectInputs)
            {
                lastActivity = Time.time;
                // No piece is involved in step one, so null is passed.
                handleAnswer(_card, null);
            }
        }

        protected override bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
        {
            if (numberOfGraphemesView.numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                var numberOfGraphemesCard = _card as NumberOfGraphemesCard;
                // Stores the clicked card so the view's hookWrongAnswer can play the error
                // animation on it.
                numberOfGraphemesView.triggeredNumberOfGraphemesCard = numberOfGraphemesCard;
                return numberOfGraphemesCard.isGoodAnswer;
            }

            return base.isGoodAnswer(_card, _piece);
        }

        protected override void handleGoodAnswer()
        {
            if (numberOfGraphemesView.numberOfGraphemesModel.state == WriteWordState.FirstStep)
            {
                // Blocks further clicks while the view plays the ending animation of step one.
                canDetectInputs = false;
                numberOfGraphemesView.triggerStepOneEndingAnimation();
            }
            else
            {
                base.handleGoodAnswer();
            }
        }
    }
}

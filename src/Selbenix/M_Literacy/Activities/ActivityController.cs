/*
 * Base of every literacy activity's controller. initController wires the view and its model, then
 * runs the activity's round: the model's intro, the set-up of each item, the answers (a piece read
 * or a card clicked) judged by isGoodAnswer, feedback for a wrong answer or help after several, and
 * onActivityEnd once the model has no item left.
 */
using System;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    public abstract class ActivityController : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// handleWrongAnswer tests the count modulo this value, so help comes on every third wrong
        /// answer (the 3rd, 6th, 9th and so on) and every other wrong answer gets plain
        /// wrong-answer feedback.
        /// </summary>
        private const int NB_WRONG_ANSWERS_FOR_HELP = 3;

        /// <summary>
        /// handleAnswer ignores every answer while this is false. It is false from initController
        /// until the first set-up ends, and again from each judged answer until the feedback or the
        /// next set-up ends.
        /// </summary>
        protected bool canDetectInputs;
        /// <summary>
        /// Time.time, in seconds, of the last finished set-up or of the last answer taken while
        /// inputs were open.
        /// </summary>
        protected float lastActivity;
        private int nbWrongAnswers;

        protected ActivityView activityView { get; private set; }

        public event Action onActivityEnd;
        #endregion

        #region Init & Destroy
        /// <summary>
        /// The steps must stay in this order. The view's events are subscribed before initModel,
        /// because initModel raises onInit synchronously, which starts the view's intro, whose end
        /// calls onViewInit and then the first set-up. initView must also run before the model is
        /// used, because activityModel is only fetched there. hookInitController runs before the
        /// view exists.
        /// </summary>
        public void initController(Activity _activity, Progression _progression, bool _loop = false)
        {
            activityView = GetComponent<ActivityView>();
            if (activityView == null)
            {
                throw new MissingComponentException("ActivityView required for this controller");
            }

            // A wrong answer and help both end in the same handler, which only reopens inputs.
            activityView.onInit += onViewInit;
            activityView.onSetUp += onViewSetUp;
            activityView.onUpdate += onViewUpdate;
            activityView.onWrongAnswer += onViewFeedbackEnd;
            activityView.onHelp += onViewFeedbackEnd;

            canDetectInputs = false;
            nbWrongAnswers = 0;
            hookInitController(_activity);
            activityView.initView();
            activityView.activityModel.progression = _progression;
            activityView.activityModel.initModel(_activity, _loop);
        }
        protected virtual void hookInitController(Activity _activity) { }

        /// <summary>
        /// Calling this before initController throws, because activityView is still null.
        /// </summary>
        public void triggerDestroy()
        {
            activityView.onInit -= onViewInit;
            activityView.onSetUp -= onViewSetUp;
            activityView.onUpdate -= onViewUpdate;
            activityView.onWrongAnswer -= onViewFeedbackEnd;
            activityView.onHelp -= onViewFeedbackEnd;

            hookOnDestroy();
            activityView.triggerDestroy();
        }
        protected virtual void hookOnDestroy() { }
        #endregion

        #region View callbacks
        private void onViewInit()
        {
            activityView.triggerSetUp();
        }

        private void onViewSetUp()
        {
            hookOnViewSetUp();
            nbWrongAnswers = 0;
            lastActivity = Time.time;
            canDetectInputs = true;
        }
        protected virtual void hookOnViewSetUp() { }

        /// <summary>
        /// This is reached after the view has played the good answer. Inputs stay closed until
        /// onViewSetUp reopens them, or stay closed for good once the model reports the end.
        /// </summary>
        private void onViewUpdate()
        {
            if (activityView.activityModel.isActivityEnded())
            {
                canDetectInputs = false;
                onActivityEnd?.Invoke();
            }
            else
            {
                activityView.triggerSetUp();
            }
        }

        private void onViewFeedbackEnd()
        {
            canDetectInputs = true;
        }
        #endregion

        #region Answers
        /// <summary>
        /// A letter piece lying upside down only plays a clip. Inputs stay open and nothing is
        /// counted as a wrong answer.
        /// </summary>
        protected virtual void handleAnswer(LiteracyCard _card, Piece _piece = null)
        {
            if (canDetectInputs)
            {
                lastActivity = Time.time;

                if (_piece != null && _piece.isLetterUpsideDown())
                {
                    activityView.triggerPlayLetterUpsideDown();
                }
                else
                {
                    canDetectInputs = false;
                    if (isGoodAnswer(_card, _piece))
                    {
                        hookBeforeGoodAnswer(_card, _piece);
                        handleGoodAnswer();
                    }
                    else
                    {
                        handleWrongAnswer();
                    }
                }
            }
        }

        /// <summary>
        /// A subclass that does not override this judges every answer wrong.
        /// </summary>
        protected virtual bool isGoodAnswer(LiteracyCard _card, Piece _piece = null)
        {
            return false;
        }

        protected virtual void hookBeforeGoodAnswer(LiteracyCard _card, Piece _piece = null) { }

        /// <summary>
        /// updateModel runs the model's hook, restarts the items in loop mode, and raises onUpdate.
        /// The view then plays its update and calls onViewUpdate.
        /// </summary>
        protected virtual void handleGoodAnswer()
        {
            nbWrongAnswers = 0;
            activityView.activityModel.updateModel();
        }

        /// <summary>
        /// Inputs stay closed until the view raises onWrongAnswer or onHelp at the end of its
        /// feedback coroutine.
        /// </summary>
        private void handleWrongAnswer()
        {
            nbWrongAnswers++;
            if (nbWrongAnswers % NB_WRONG_ANSWERS_FOR_HELP == 0)
            {
                activityView.triggerHelp();
            }
            else
            {
                activityView.triggerWrongAnswer();
            }
        }
        #endregion
    }
}

/*
 * Runs one activity by listening to the ActivityView on the same GameObject and reacting to its
 * events. InitController subscribes, starts the view, then starts the model. The model's init
 * makes the view raise onInit, which triggers setup, and the end of setup enables input. An answer
 * disables input, then either updates the model or plays wrong-answer or help feedback that
 * re-enables input when it finishes. After a model update, the view update either ends the
 * activity or sets up the next round. TriggerDestroy must undo the same subscriptions.
 */
using Selbenix.M_Detection;
using System;
using UnityEngine;

namespace Selbenix.Enigma
{
    public abstract class ActivityController : MonoBehaviour
    {
        protected bool CanDetectInputs;
        /// <summary>
        /// Counts wrong answers for the help cadence; neither InitController nor ChangeState resets
        /// it.
        /// </summary>
        protected int NbWrongAnswer;

        protected ActivityView ActivityView { get; private set; }
        public ActivityModel ActivityModel => ActivityView.ActivityModel;

        public event Action onActivityEnd;

        public void InitController()
        {
            ActivityView = GetComponent<ActivityView>();

            if (ActivityView == null)
            {
                throw new MissingComponentException("ActivityView Component Missing");
            }

            // These subscriptions come before InitView and InitModel because the init chain raises
            // these events at once, and a later subscription would miss the first onInit.
            ActivityView.onInit += OnViewInit;
            ActivityView.onSetUp += OnViewSetUp;
            ActivityView.onEnd += OnViewEnd;
            ActivityView.onUpdate += OnViewUpdate;
            // Wrong-answer and help feedback both end by turning input back on.
            ActivityView.onWrongAnswer += HandleDetectInput;
            ActivityView.onHelp += HandleDetectInput;

            CanDetectInputs = false;
            HookInitController();
            // InitView must run before InitModel because the view hooks the model's onInit inside
            // InitView; swapping them loses the whole start-up chain.
            ActivityView.InitView();
            ActivityView.ActivityModel.InitModel();
        }
        protected virtual void HookInitController() { }

        public void TriggerDestroy()
        {
            ActivityView.onInit -= OnViewInit;
            ActivityView.onSetUp -= OnViewSetUp;
            ActivityView.onEnd -= OnViewEnd;
            ActivityView.onUpdate -= OnViewUpdate;
            ActivityView.onWrongAnswer -= HandleDetectInput;
            ActivityView.onHelp -= HandleDetectInput;

            HookOnDestroy();
            ActivityView.TriggerDestroy();
        }
        protected virtual void HookOnDestroy() { }

        // VIEW CALLBACKS
        private void OnViewInit()
        {
            HookOnViewInit();
            ActivityView.TriggerSetUp();
        }
        protected virtual void HookOnViewInit() { }

        private void OnViewSetUp()
        {
            HookOnViewSetUp();
            CanDetectInputs = true;
        }
        protected virtual void HookOnViewSetUp() { }

        private void OnViewEnd()
        {
            HookOnViewEnd();
        }
        protected virtual void HookOnViewEnd() { }

        private void OnViewUpdate()
        {
            HookOnViewUpdate();
            if (ActivityModel.IsActivityEnded)
            {
                EndActivity();
            }
            else
            {
                ActivityView.TriggerSetUp();
            }
        }
        protected virtual void HookOnViewUpdate() { }

        protected void EndActivity()
        {
            // Input goes off before listeners and the end sequence run, so no answer is taken
            // during the ending.
            CanDetectInputs = false;
            onActivityEnd?.Invoke();

            ActivityView.TriggerEnd();
        }

        // DETECT INPUTS
        protected void HandleDetectInput() => CanDetectInputs = true;

        // ON CHANGE STATE
        public virtual void ChangeState(NorvovelButton btn)
        {
            // Stopping the view's coroutines first keeps a pending feedback or setup from raising
            // its event after the model restarts the init chain.
            ResetView();

            ActivityView.ActivityModel.InitModel();
        }
        private void ResetView()
        {
            ActivityView.TriggerStopAllCoroutines();

            CanDetectInputs = false;
        }

        // ANSWERS
        protected virtual void HandleAnswer(ActivityComponent card, AbstractPiece piece = null)
        {
            if (CanDetectInputs)
            {
                // Cleared at once so further inputs are ignored until the view's feedback or the
                // next setup turns it back on.
                CanDetectInputs = false;

                if (IsGoodAnswer(card, piece)) HandleGoodAnswer();
                else HandleWrongAnswer();
            }
        }
        protected virtual bool IsGoodAnswer(ActivityComponent card, AbstractPiece piece = null) => false;

        // GOOD ANSWER
        protected virtual void HandleGoodAnswer() => ActivityView.ActivityModel.UpdateModel();

        // WRONG ANSWER
        protected virtual void HandleWrongAnswer()
        {
            NbWrongAnswer++;

            // With the default of 3, wrong answers 3, 6 and 9 trigger help and the others get
            // plain wrong-answer feedback; the setting must be positive for the modulo to work.
            if (NbWrongAnswer % ActivityModel.NbWrongAnswerToGetHelp == 0) ActivityView.TriggerHelp();
            else ActivityView.TriggerWrongAnswer();
        }

    }
}

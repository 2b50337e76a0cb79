/*
 * Presents the train round. At model init it sets faces on the first NumberMaxIterations wagons,
 * and the crossing light flashes while the barrier closes for LightFlashingDuration. On the first
 * tutorial setup it waits until a target wagon exists, then shows hints to the colour and solid
 * tutorial players. A good answer reveals the found face, marks the progress bar and flashes all
 * stamp boxes. A wrong answer re-hints during the tutorial and fires the wrong-answer events. The
 * end hook puts the train back at its recorded start and clears the progress bar.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Selbenix.M_Detection;
using Selbenix.Tools.Movers;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    public class TrainOfShapesView : LetterSequenceView
    {
        [SerializeField]
        private ProgressBarManager progressBar;

        [SerializeField]
        private Barrier barrier;

        [SerializeField]
        private CrossingLight crossingLight;

        [SerializeField]
        private AudioClip soundStartTrain, soundSmoke;

        [SerializeField]
        private SimpleLinearMover trainMover;
        Vector3 startPositionTrain;

        protected TrainOfShapesModel Model
        { get; private set; }

        [SerializeField]
        private UnityEvent onInitView;

        [SerializeField]
        private UnityEvent onEndView;

        [SerializeField]
        private UnityEvent onWrongAnswerEvents;
        public UnityEvent OnWrongAnswerEvents
        { get { return onWrongAnswerEvents; } }

        [SerializeField]
        private UnityEvent onGoodAnswerEvents;

        [Space]
        [SerializeField]
        private UnityEvent onHelpPlayers;

        [SerializeField]
        private UnityEvent onTutoEnd;

        protected override IEnumerator HookOnModelInit()
        {
            yield return base.HookOnModelInit();
            // ElementAt(i) runs for every i below NumberMaxIterations, so the wagon array needs at
            // least that many entries.
            for (int i = 0; i < Model.NumberMaxIterations; i++)
            {
                Model.FunnyFacesComponents.ElementAt(i).funnyFace.SetFunnyFace();
            }

            crossingLight.IsFlashing = true;
            barrier.CloseBarrier();
            yield return Model.WaitFor(Model.LightFlashingDuration);
            crossingLight.IsFlashing = false;
        }

        protected override void HookInitView()
        {
            base.HookInitView();
            onInitView?.Invoke();
            startPositionTrain = trainMover.transform.position;
            Model = this.ActivityModel as TrainOfShapesModel;
        }

        protected override IEnumerator HookSetUp()
        {
            // Both counters are zero only at the very start of a game, for instance after
            // ResetEndGame.
            if (Model.IterationIndex == 0 && Model.NumberPointsSet == 0)
            {
                if (Model.IsTutorialOn.CurrentPlayerPref)
                {
                    // Polls every 0.5 s; SolidTuto stays null while no wagon is both visible and
                    // unvalidated.
                    while (Model.SolidTuto == null)
                    {
                        yield return Model.WaitFor(0.5f);
                    }
                    yield return Model.WaitFor(2f);

                    onHelpPlayers?.Invoke();
                    HelpPlayer(Model.IndexPlayerTutoColor, Model.ColorTuto);
                    HelpPlayer(Model.IndexPlayerTutoSolid, Model.SolidTuto);
                }
            }
        }

        /// <summary>
        /// All players' stamp boxes are held open with the good-answer animation for 0.5 s, then
        /// released and hidden.
        /// </summary>
        IEnumerator showValidatingLetters()
        {
            foreach (var item in PlayerComponents)
            {
                item.stampBox.holdContent = true;
                item.stampBox.showContent();
                item.character.playAnimation(CharacterActivity.CharacterAnimation.GoodAnswer);
            }
            yield return Model.WaitFor(0.5f);
            foreach (var item in PlayerComponents)
            {
                item.stampBox.holdContent = false;
                item.stampBox.hideContent();
            }
        }

        protected override IEnumerator HookOnModelUpdate()
        {
            onGoodAnswerEvents.Invoke();
            TriggerPlayAudioClip(ActivityModel.GoodAnswer, 1f);
            Model.FoundFunnyFace.ShowFace(true);

            // FoundFunnyFace is set by the controller before this update. If no wagon holds that
            // face, the default component has a null element and marking is skipped.
            ValidatedRectTransformElement element = Model.FunnyFacesComponents.FirstOrDefault(f => f.funnyFace.Equals(Model.FoundFunnyFace)).validatedElement;
            if (element != null)
            {
                MarkPointProgressBar(element);
            }

            yield return showValidatingLetters();

            // IterationIndex 1 here means the first wagon has just been completed, which closes
            // the tutorial.
            if (Model.IterationIndex == 1 && Model.IsTutorialOn.CurrentPlayerPref)
            {
                onTutoEnd?.Invoke();
            }
        }

        public void MarkPointProgressBar(ValidatedRectTransformElement element)
        {
            progressBar.MarkPoint(element);
        }

        public override void HandlePiece(int indexPlayer, EnigmaLetter enigmaLetter, bool isGoodPiece)
        {
            PlayerComponent playerComponent = PlayerComponents.FirstOrDefault(p => p.indexPlayer == indexPlayer);
            // An unknown player index leaves the view unchanged.
            if (playerComponent == default(PlayerComponent)) { return; }

            playerComponent.stampBox.setContent(enigmaLetter);
            playerComponent.character.hideBubble();

            if (isGoodPiece)
            {
                StartCoroutine(ShowGoodContent(indexPlayer));
            }
            else
            {
                StartCoroutine(ShowWrongContent(indexPlayer));
            }

            // Help compares the read letter against the current target wagon's combination.
            if (Model.HelpManager.HasToTriggerHelp)
            {
                Model.HelpManager.TriggerHelp(playerComponent.stampBox, enigmaLetter, Model.FunnyFaceWagonComponentToFind.colorShapeCombination);
            }
        }

        public override IEnumerator ShowWrongContent(int indexPlayer)
        {
            yield return base.ShowWrongContent(indexPlayer);

            // During the first tutorial iteration, each wrong read repeats the hints once the
            // wrong feedback has played.
            if (Model.IterationIndex == 0 && Model.IsTutorialOn.CurrentPlayerPref)
            {
                onHelpPlayers?.Invoke();
                HelpPlayer(Model.IndexPlayerTutoColor, Model.ColorTuto);
                HelpPlayer(Model.IndexPlayerTutoSolid, Model.SolidTuto);
            }

        }

        protected override IEnumerator HookWrongAnswer()
        {
            yield return base.HookWrongAnswer();

            onWrongAnswerEvents.Invoke();
        }

        public void PlaySoundStartTrain() { TriggerPlayAudioClip(soundStartTrain); }

        public void PlaySoundSmoke()
        {
            // The smoke clip is skipped while the shared audio source is already playing.
            if (audioSource.isPlaying) { return; }
            TriggerPlayAudioClip(soundSmoke);
        }

        /// <summary>
        /// This method is not an iterator, so the train reset, the progress bar clearing and
        /// onEndView run as soon as it is called.
        /// </summary>
        protected override IEnumerator HookEnd()
        {
            trainMover.transform.position = startPositionTrain;
            progressBar.ClearPoints();
            onEndView?.Invoke();
            return base.HookEnd();
        }
    }
}

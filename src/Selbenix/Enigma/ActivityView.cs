/*
 * Base view that turns model events and controller triggers into coroutine sequences and reports
 * each sequence's end through an event. Every trigger or model callback starts a wrapper coroutine
 * that waits for the matching virtual Hook coroutine, then raises its event. The controller
 * listens to these events to move the activity forward. InitView must run before the model's
 * InitModel, because it finds the sibling ActivityModel and subscribes to it there. TriggerDestroy
 * removes those subscriptions and stops audio and all coroutines. Clip playback goes through the
 * required AudioSource.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace Selbenix.Enigma
{
    [RequireComponent(typeof(AudioSource))]
    public abstract class ActivityView : MonoBehaviour
    {
        [Header("Activity View")]
        [SerializeField] private NorvovelButtonGroup _panelGroupState;

        protected AudioSource audioSource;
        
        protected NorvovelButtonGroup PanelGroupState => _panelGroupState;
        public ActivityModel ActivityModel { get; private set; }

        protected AudioClip WrongAnswerClip { get; private set; }
        protected AudioClip CleanClip { get; private set; }
        protected List<Coroutine> UselessCorout { get; set; }

        // INIT
        public event Action onInit;
        public void InitView()
        {
            ActivityModel = GetComponent<ActivityModel>();

            if (ActivityModel == null) throw new MissingComponentException("ActivityModel Component Missing");

            // These subscriptions are the link that lets model init and update start the view's
            // sequences.
            ActivityModel.onInit += OnModelInit;
            ActivityModel.onUpdate += OnModelUpdate;

            UselessCorout = new List<Coroutine>();

            audioSource = GetComponent<AudioSource>();
            HookInitView();
        }
        protected virtual void HookInitView() { }

        // DESTROY
        public void TriggerDestroy()
        {
            ActivityModel.onInit -= OnModelInit;
            ActivityModel.onUpdate -= OnModelUpdate;

            HookOnDestroy();
            // Stopping the source also cuts any clip still playing when the activity is torn down.
            audioSource.Stop(); 
            StopAllCoroutines();
        }
        protected virtual void HookOnDestroy() { }

        // COROUTINES: MODEL CALLBACKS
        private void OnModelInit()
        {
            // Restarting from model init cancels any sequence still running on this view, so a
            // stale setup or feedback cannot raise its event after the reset.
            StopAllCoroutines();
            StartCoroutine(CoroutOnModelInit());
        }
        private IEnumerator CoroutOnModelInit()
        {
            // Yielding on the started hook waits until it finishes, so onInit fires only after the
            // subclass's init animation; a hook that never ends means the event is never raised.
            yield return StartCoroutine(HookOnModelInit());
            onInit?.Invoke();
        }
        protected virtual IEnumerator HookOnModelInit() { yield return null; }

        public event Action onUpdate;
        private void OnModelUpdate()
        {
            // Unlike init, update does not stop running coroutines, so feedback already playing
            // continues alongside it.
            StartCoroutine(CoroutOnModelUpdate());
        }
        private IEnumerator CoroutOnModelUpdate()
        {
            yield return StartCoroutine(HookOnModelUpdate());
            onUpdate?.Invoke();
        }
        protected virtual IEnumerator HookOnModelUpdate() { yield return null; }
        public event Action onSetUp;
        public void TriggerSetUp()
        {
            StartCoroutine(CoroutSetUp());
        }
        private IEnumerator CoroutSetUp()
        {
            yield return StartCoroutine(HookSetUp());
            onSetUp?.Invoke();
        }
        protected virtual IEnumerator HookSetUp() { yield return null; }



        public event Action onEnd;
        public void TriggerEnd()
        { StartCoroutine(CoroutEnd()); }
        private IEnumerator CoroutEnd()
        {
            yield return StartCoroutine(HookEnd());
            onEnd?.Invoke();
        }
        protected virtual IEnumerator HookEnd() { yield return null; }

        /// <summary>
        /// Functions to be override by children if wrong answer has to return something (ie: the card that represents the wrong answer)
        /// </summary>
        public event Action onWrongAnswer;
        public void TriggerWrongAnswer()
        {
            StartCoroutine(CoroutPlayWrongAnswer());
        }
        private IEnumerator CoroutPlayWrongAnswer()
        {
            yield return StartCoroutine(HookWrongAnswer());
            onWrongAnswer?.Invoke();
        }
        protected virtual IEnumerator HookWrongAnswer() { yield return null; }

        /// <summary>
        /// Functions to be override by children if help has to return something (ie: the card that represents the right answer)
        /// </summary>
        public event Action onHelp;
        public void TriggerHelp()
        {
            StartCoroutine(CoroutPlayHelp());

        }
        private IEnumerator CoroutPlayHelp()
        {
            yield return StartCoroutine(HookHelp());
            onHelp?.Invoke();
        }
        /// <summary>
        /// By default help replays the wrong-answer hook as a nested iterator before onHelp fires.
        /// </summary>
        protected virtual IEnumerator HookHelp()
        {
            yield return HookWrongAnswer();
        }

        // MANUALLY STOP COROUTINES
        public void TriggerStopAllCoroutines() => StopAllCoroutines();

        //PLAY SOUND
        public void TriggerPlayAudioClip(AudioClip audioClip, float pitch = 1)
        {
            // Fire-and-forget: the caller does not wait for the clip to finish.
            StartCoroutine(PlayAudioClip(audioClip, pitch));
        }
        /// <summary>
        /// Stops whatever the source is playing, sets the clip and pitch, then waits until playback
        /// ends. A null clip ends at once with nothing played. The pitch stays on the source for
        /// later plays.
        /// </summary>
        protected IEnumerator PlayAudioClip(AudioClip audioClip, float pitch = 1)
        {
            if (audioClip != null)
            {
                audioSource.Stop();
                audioSource.clip = audioClip;
                audioSource.pitch = pitch;
                audioSource.Play();

                // Polled every frame until the source stops.
                yield return new WaitWhile(() => audioSource.isPlaying);
            }
        }
        protected void PlayAudioClipPersistent(AudioClip audioClip)
        {
            if (audioClip != null)
            {
                // PlayOneShot leaves the source's clip untouched, so this can overlap a clip
                // started by PlayAudioClip.
                audioSource.PlayOneShot(audioClip);
            }
        }
    }
}

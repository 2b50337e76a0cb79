/*
 * Base of every literacy activity's view: it plays what the model does as coroutines (the intro, the
 * set-up of each item, the good answer, a wrong answer, help) and raises an event when each ends,
 * for the controller. It plays clips on its AudioSource and offers the waits the activities use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    /// <summary>
    /// Unity adds an AudioSource along with this component, so the GetComponent call in initView
    /// finds one.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public abstract class ActivityView : MonoBehaviour
    {
        #region Variables
        [Header("Activity View")]
        [SerializeField] AudioClip _ouiClip = null;
        [SerializeField] AudioClip _wrongAnswerClip = null;

        protected AudioClip ouiClip { get { return _ouiClip; } }
        protected AudioClip wrongAnswerClip { get { return _wrongAnswerClip; } }

        /// <summary>
        /// Each wait is created once and reused by every yield, so no new object is allocated per
        /// wait.
        /// </summary>
        protected WaitForSeconds waitShort = new WaitForSeconds(0.5f);
        protected WaitForSeconds waitMiddle = new WaitForSeconds(1f);
        protected WaitForSeconds waitLong = new WaitForSeconds(2f);

        public abstract ActivityPrefabType prefabType { get; }
        public ActivityModel activityModel { get; private set; }

        /// <summary>
        /// This is true while a wrong-answer or help hook runs. playWrongAnswer clears it at the
        /// end, and stopUselessCoroutines clears it when that end is skipped.
        /// </summary>
        protected bool isWrongAnswerPlaying { get; private set; }

        AudioSource audioSource;
        /// <summary>
        /// These are the feedback and clip coroutines, kept so stopUselessCoroutines can stop them.
        /// The list is cleared only there, so it grows with each feedback until then.
        /// </summary>
        List<Coroutine> uselessCoroutines;

        public event Action onInit;
        public event Action onSetUp;
        public event Action onUpdate;
        public event Action onWrongAnswer;
        public event Action onHelp;
        #endregion

        #region Init & Destroy
        /// <summary>
        /// This must run before the model's initModel, or the model's events find no listener.
        /// Calling it twice subscribes the handlers twice.
        /// </summary>
        public void initView()
        {
            activityModel = GetComponent<ActivityModel>();
            if (activityModel == null)
            {
                throw new MissingComponentException("ActivityModel required to use this view");
            }

            activityModel.onInit += onModelInit;
            activityModel.onUpdate += onModelUpdate;

            audioSource = GetComponent<AudioSource>();
            uselessCoroutines = new List<Coroutine>();
            hookInitView();
        }
        protected virtual void hookInitView() { }

        /// <summary>
        /// StopAllCoroutines also stops any play wrapper in progress, so no end event follows a
        /// destroy.
        /// </summary>
        public void triggerDestroy()
        {
            activityModel.onInit -= onModelInit;
            activityModel.onUpdate -= onModelUpdate;

            hookOnDestroy();
            audioSource.Stop();
            StopAllCoroutines();
        }
        protected virtual void hookOnDestroy() { }
        #endregion

        #region Model callbacks
        private void onModelInit()
        {
            // The model's hook runs as a nested coroutine, and onInit is raised only after it
            // finishes, for example after the intro audio.
            StartCoroutine(play(hookOnModelInit(), () => onInit?.Invoke()));
        }
        protected virtual IEnumerator hookOnModelInit() { yield return null; }

        private void onModelUpdate()
        {
            StartCoroutine(play(hookOnModelUpdate(), () => onUpdate?.Invoke()));
        }
        protected virtual IEnumerator hookOnModelUpdate() { yield return null; }

        public void triggerSetUp()
        {
            StartCoroutine(play(hookSetUp(), () => onSetUp?.Invoke()));
        }
        protected virtual IEnumerator hookSetUp() { yield return null; }

        /// <summary>
        /// yield return StartCoroutine waits for the whole hook. If the coroutine is stopped first,
        /// _onEnd never runs, and the controller gets no event.
        /// </summary>
        private IEnumerator play(IEnumerator _hook, Action _onEnd)
        {
            yield return StartCoroutine(_hook);
            _onEnd();
        }
        #endregion

        #region Answers
        public void triggerWrongAnswer()
        {
            // The end event is passed in as its delegate value at this call, so listeners added
            // later are not called for this feedback. If stopUselessCoroutines cuts the coroutine,
            // the event is not raised.
            uselessCoroutines.Add(StartCoroutine(playWrongAnswer(hookWrongAnswer(), onWrongAnswer)));
        }
        protected virtual IEnumerator hookWrongAnswer() { yield return null; }

        public void triggerHelp()
        {
            uselessCoroutines.Add(StartCoroutine(playWrongAnswer(hookHelp(), onHelp)));
        }
        /// <summary>
        /// By default, help plays the wrong-answer hook as a nested coroutine.
        /// </summary>
        protected virtual IEnumerator hookHelp() { yield return hookWrongAnswer(); }

        private IEnumerator playWrongAnswer(IEnumerator _hook, Action _onEnd)
        {
            isWrongAnswerPlaying = true;
            yield return StartCoroutine(_hook);
            isWrongAnswerPlaying = false;
            _onEnd?.Invoke();
        }

        public void triggerPlayLetterUpsideDown()
        {
            // The clip is fetched in the main language and played through the tracked path, so a
            // new answer can cut it.
            triggerPlayAudioClip(StatementName.OopsLetterUpsideDown.getAudioClip(LocalizationManagerType.mainLanguage));
        }

        protected virtual IEnumerator hookStatement(LocalizationManagerType _languageType) { yield return null; }
        #endregion

        #region Audio & coroutines
        public void triggerPlayAudioClip(AudioClip _clip)
        {
            uselessCoroutines.Add(StartCoroutine(playAudioClip(_clip)));
        }

        /// <summary>
        /// Stopping first means only one clip plays on the source at a time. The pitch stays at the
        /// last value set until the next call.
        /// </summary>
        protected IEnumerator playAudioClip(AudioClip _clip, float _pitch = 1f)
        {
            audioSource.Stop();
            audioSource.clip = _clip;
            audioSource.pitch = _pitch;
            audioSource.Play();
            yield return new WaitWhile(() => audioSource.isPlaying);
        }

        /// <summary>
        /// Stops the feedback and clips still playing from an earlier answer, e.g. when a new one comes.
        /// </summary>
        protected void stopUselessCoroutines()
        {
            foreach (Coroutine c in uselessCoroutines)
            {
                StopCoroutine(c);
            }
            uselessCoroutines.Clear();
            hookStopCoroutines();
            // This reset is needed because a stopped playWrongAnswer never reaches its own reset.
            isWrongAnswerPlaying = false;
        }
        protected virtual void hookStopCoroutines() { }
        #endregion
    }
}

/*
 * Shows the current activity of the sequencer model by spawning its prefab under the main panel,
 * and relays that activity's end event outward. When the sequence is done, it plays a
 * congratulation clip and swaps the menu for a congrats panel. Only one activity instance is
 * tracked at a time. forceStopActivity unhooks and destroys it, and the controller relies on this
 * before it changes the model index.
 */
using System;
using UnityEngine;

using Selbenix.M_Localization.Core;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Sequencer.Menu;
using Selbenix.Utils;

namespace Selbenix.M_Literacy.Sequencer
{
    [RequireComponent(typeof(AudioSource))]
    public class SequencerView : MonoBehaviour
    {
        [SerializeField] Transform _panelMain = null;
        [SerializeField] GameObject _panelCongrats = null;
        [SerializeField] GameObject _btnOpenMenu = null;

        [SerializeField] MenuManager _menu = null;

        Transform panelMain { get { return _panelMain; } }
        GameObject panelCongrats { get { return _panelCongrats; } }

        GameObject btnOpenMenu { get { return _btnOpenMenu; } }
                
        MenuManager menu { get { return _menu; } }
        public SequencerModel model { get; private set; }
        public event Action onActivityEnd = null;

        GameObject currentPrefabActivity = null;
        AudioSource audioSource;

        #region Init

        /// <summary>
        /// Must run before model is read by anyone, since the controller reaches the model through
        /// this view.
        /// </summary>
        public void initView()
        {
            model = GetComponent<SequencerModel>();
            if (model == null) { throw new MissingComponentException("SequencerModel required to use this view"); }
            audioSource = GetComponent<AudioSource>();
        }

        #endregion
        #region Edition view

        public void updateView(bool _end = false)
        {
            if (!_end)
            {
                // A new instance is spawned on each call, so a running one must be stopped first
                // or it stays under panelMain.
                currentPrefabActivity = Instantiate(model.prefabToUse, panelMain);
                currentPrefabActivity.SetActive(true);

                ActivityController controller = currentPrefabActivity.GetComponent<ActivityController>();
                controller.onActivityEnd += triggerOnActivityEnd;
                controller.initController(model.activityToPlay,model.fakeProgression);
            }
            else
            {
                // The clip is fetched in the current main language.
                audioSource.clip = StatementName.CongratulationsFinishedPart.getAudioClip(LocalizationManagerType.mainLanguage);
                audioSource.Play();

                menu.gameObject.SetActive(false);
                btnOpenMenu.SetActive(false);
                panelCongrats.SetActive(true);
            }
        }

        #endregion



        /// <summary>
        /// Assumes an activity has been spawned. The handler is removed before triggerDestroy so
        /// the teardown cannot raise the end event again.
        /// </summary>
        public void forceStopActivity()
        {
            currentPrefabActivity.GetComponent<ActivityController>().onActivityEnd -= triggerOnActivityEnd;
            currentPrefabActivity.GetComponent<ActivityController>().triggerDestroy();
            currentPrefabActivity.SetActive(false);
            cleanDisplay();
        }

        /// <summary>
        /// Teardown runs before the event, so by the time the controller advances the model, no
        /// activity is left on screen.
        /// </summary>
        void triggerOnActivityEnd() { forceStopActivity(); onActivityEnd?.Invoke(); }

        void cleanDisplay()
        {
            panelCongrats.SetActive(false);
            // UnloadUnusedAssets frees assets that only the destroyed activity was holding.
            if (currentPrefabActivity != null) { Destroy(currentPrefabActivity); Resources.UnloadUnusedAssets(); }
        }

    }
}

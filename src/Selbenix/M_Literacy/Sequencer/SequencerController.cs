/*
 * Wires a sequencer view and model to a menu, turning menu events and activity-end events into
 * model index changes and view rebuilds. initController must run first: it initialises the view,
 * which exposes the model, then seeds the model, and only then starts the menu, whose init event
 * rebuilds the view from that model. When the last activity ends, the player's progression is
 * moved to the start of the next sequence and the end screen is shown.
 */
using UnityEngine;

using Selbenix.Utils;

using Selbenix.M_Localization.Core;

using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Sequencer.Menu;

using static Selbenix.M_Literacy.Sequencer.SequencerModel;

namespace Selbenix.M_Literacy.Sequencer
{
    public class SequencerController : MonoBehaviour
    {
        [SerializeField] MenuManager _menu = null;

        MenuManager menu { get { return _menu; } }
        SequencerView view;

        bool usePanelSequencer, useProgression;


        /// <summary>
        /// The order matters: view.model is only set by initView, and menu.init raises onInit,
        /// whose handler reads the model.
        /// </summary>
        public void initController(Sequence _sequence, Progression _progression)
        {
            view = GetComponent<SequencerView>();
            if (view == null) { throw new MissingComponentException("SequencerView required for this controller"); }

            // Read from PlayerPrefs with defaults true and false when the keys are absent.
            usePanelSequencer = PlayerPrefsUtility.get<bool>("literacy_use_panel_sequencer", true);
            useProgression = PlayerPrefsUtility.get<bool>("literacy_use_progression", false);

            view.onActivityEnd += onActivityEnd;
            view.initView();

            view.model.initModel(_sequence, _progression);

            menu.onInit += onMenuEdit;
            menu.onUpdate += onMenuEdit;
            menu.onClickMenuCard += onClickMenuCard;
            menu.init(_sequence, _progression);
        }

        /// <summary>
        /// view is only non-null once initController got past the component check, so handlers are
        /// removed only after they could have been added.
        /// </summary>
        void OnDestroy()
        {
            if (view != null)
            {
                view.onActivityEnd -= onActivityEnd;
                menu.onInit -= onMenuEdit;
                menu.onUpdate -= onMenuEdit;
                menu.onClickMenuCard -= onClickMenuCard;
                menu.destroy();
            }
        }

        void onMenuEdit() { view.updateView(); }
        void onClickMenuCard(MenuCard _card)
        {
            // Tears down the running activity before the index changes, so the old instance never
            // reports an end for the new index.
            view.forceStopActivity();
            view.model.updateModel(_card.indexActivity);
            menu.update(_card.indexActivity);
        }

        void onActivityEnd()
        {
            if (!view.model.isSequenceEnded())
            {
                view.model.updateModel();
                menu.update(view.model.currentIndexActivity, true);
            }
            else
            {
                // Records the first activity of the following sequence: for indexSequence 2, the
                // tag for sequence 3 gets ".a00" appended.
                ProgressionManager.updateCurrentPlayerProgression(ZonesManager.getTag(view.model.fakeProgression.indexZone, view.model.fakeProgression.indexSequence + 1) + ".a00");
                view.updateView(_end: true);
            }
        }
    }
}

/*
 * Starts the activity simulation screen and checks each start request. It requires a
 * SimulationView on the same object and initialises it. When the view raises its start event, it
 * checks that the chosen activity has a prefab. It either launches the simulation or shows a
 * temporary message naming the missing activity.
 */
using UnityEngine;

using Selbenix.Utils;
using Selbenix.M_Localization.Core;

using Selbenix.M_Literacy.Sequencer.Menu;

namespace Selbenix.M_Literacy.Sequencer.Simulation
{
    public class SimulationController : MonoBehaviour
    {
        protected SimulationView view { get; private set; }

        public void init()
        {
            Debug.Log("NO SEQUENCE LAUNCHER ! {simulation started}");
            view = GetComponent<SimulationView>();
            if (view == null) { throw new MissingComponentException("SequenceSimulationView required for this controller"); }

            view.onStartSimulation += onStartSimulation;
            view.initView();
        }
        void OnDestroy()
        {
            if (view != null)
            {
                view.onStartSimulation -= onStartSimulation;
            }
        }

        void onStartSimulation()
        {
            bool isAvailable = true;
            string message = string.Empty;

            // prefabToUse uses FirstOrDefault, so null means no prefab matches the selected
            // activity's prefab type.
            if (view.model.prefabToUse == null) { isAvailable = false; message = $"- The activity {view.model.activityName} is not available yet\n"; }

            if (isAvailable)
            {
                view.startSimulation();
            }
            else
            {
                view.triggerDisplayMessage(message);
            }
        }
    }
}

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
            bool error1 = true;
            string msg1 = string.Empty;

            if (view.model.prefabToUse == null) { error1 = false; msg1 = $"- The activity {view.model.activityName} is not available yet\n"; }

            if (error1)
            {
                view.startSimulation();
            }
            else
            {
                view.triggerDisplayMessage(msg1);
            }
        }
    }
}

/*
 * Runs the simulation screen. Dropdown, text-field and toggle-button handlers write the chosen
 * settings into SimulationModel. The start button raises onStartSimulation so the controller can
 * validate the settings. Then startSimulation spawns the activity prefab in place of the data
 * panel, with a progression built from the last zone's sizes. When that activity ends, or the stop
 * button is pressed, the instance is destroyed and the data panel returns. Status messages appear
 * at full opacity, stay for three seconds, then fade out. A new message cancels the one still
 * showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Sequencer.Menu;

namespace Selbenix.M_Literacy.Sequencer.Simulation
{
    public class SimulationView : MonoBehaviour
    {
        [Header("Simulation Components")]
        [SerializeField] Dropdown _dropdownActivity = null;
        [SerializeField] List<BtnGraphemePosition> _btnGraphemePositions = null;
        IEnumerable<BtnGraphemePosition> btnGraphemePositions { get { return _btnGraphemePositions; } }
        [Header("Others")]
        [SerializeField] Transform _panelMain = null;
        [SerializeField] GameObject _panelData = null;
        [SerializeField] NorvovelText _txtMessage = null;
        private Dropdown dropdownActivity { get { return _dropdownActivity; } }
        private NorvovelText txtMessage { get { return _txtMessage; } }
        private Transform panelMain { get { return _panelMain; } }
        private GameObject panelData { get { return _panelData; } }

        public SimulationModel model { get; private set; }
        GameObject prefabActivity = null;
        ActivityController controller = null;
        Progression maxProgression;

        public event Action onStartSimulation = null;

        public void initView()
        {
            model = GetComponent<SimulationModel>();
            if (model == null) { throw new MissingComponentException("SequenceSimulationModel required to use this view"); }
            
            model.initModel();

            // Throws if there are no zones or the last zone has no sequences. The three indexes
            // are counts, not last positions: 4 zones give indexZone 4.
            List<Zone> zones = ZonesManager.getAllZones();
            int zoneIndex = zones.Count();
            List<Sequence> sequences = zones.Last().sequences;
            int sequenceIndex = sequences.Count;
            int activityIndex = sequences.Last().activities.Count;
            maxProgression = new Progression()
            {
                indexZone = zoneIndex,
                indexSequence = sequenceIndex,
                indexActivity = activityIndex
            };
            
            // Options follow the enum's name order, and onValueChangedActivity casts the option
            // index back to ActivityName.
            dropdownActivity.AddOptions(Enum.GetNames(typeof(ActivityName)).ToList());
        }

        public void onClickStartSimulation() { onStartSimulation?.Invoke(); }
        public void onClickStopSimulation()
        {
            // Both fields are non-null only between startSimulation and onSimulationEnd.
            if (controller != null && prefabActivity != null) { onSimulationEnd(); }
            else { triggerDisplayMessage("Use this button to stop an activity already started."); }
        }

        public void startSimulation()
        {
            Debug.Log("EVERYTHING IS OK ! {simulation started}");

            prefabActivity = Instantiate(model.prefabToUse, panelMain);

            panelData.SetActive(false);
            prefabActivity.SetActive(true);
            controller = prefabActivity.GetComponent<ActivityController>();
            controller.onActivityEnd += onSimulationEnd;
            // Passes a freshly built Activity and the progression computed in initView.
            controller.initController(model.activityToUse, maxProgression);
        }

        void onSimulationEnd()
        {
            // Unhooks first so triggerDestroy cannot call back into this method.
            controller.onActivityEnd -= onSimulationEnd;
            controller.triggerDestroy();
            Destroy(prefabActivity);

            // Clearing these makes the stop button report that nothing is running.
            controller = null;
            prefabActivity = null;
            Debug.Log("SUCCESSFULLY DONE THIS ACTIVITY ! {simulation stopped}");

            panelData.SetActive(true);
        }

        #region Event listener

        public void onValueChangedActivity(int _newValue)
        {
            // The cast only matches the dropdown label if the enum values run 0, 1, 2 in the same
            // order as the names.
            model.activityName = (ActivityName)_newValue;
        }

        public void onEndEditGraphemes(string _newValue)
        {
            // "a, b,,c" gives ["a","b","c"]. A whitespace-only entry survives the split and
            // becomes an empty string after Trim.
            model.graphemes = _newValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(g => g.Trim()).ToList();
        }

        public void onEndEditTags(string _newValue)
        {
            // Each tag gets a "z01." prefix: "x, y" gives ["z01.x","z01.y"].
            model.tags = _newValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(g => $"z01.{g.Trim()}").ToList();
        }

        public void onClickPosition(BtnGraphemePosition _btn)
        {
            _btn.click();

            // Rebuilt from every button rather than toggled, so two clicked buttons yield the
            // union of their flags and none yields None.
            GraphemePositions newValue = GraphemePositions.None;
            foreach (BtnGraphemePosition btn in btnGraphemePositions)
            {
                if (btn.isClicked)
                {
                    newValue = (newValue | btn.graphemePosition);
                }
            }
            model.positions = newValue;
        }

        #endregion


        #region Display message system

        Coroutine coroutDisplayMessage = null;

        public void triggerDisplayMessage(string _msg)
        {
            // Stops the previous message so two fades never fight over the same text.
            if (coroutDisplayMessage != null) { StopCoroutine(coroutDisplayMessage); }
            coroutDisplayMessage = StartCoroutine(displayMessage(_msg));
        }

        IEnumerator displayMessage(string _msg)
        {
            Color initialColor = txtMessage.color;
            // Alpha is forced to 1 here, so a message cut off mid-fade still starts fully visible.
            initialColor.a = 1f;
            txtMessage.color = initialColor;

            txtMessage.text = _msg;
            yield return new WaitForSeconds(3f);
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            // Lowers alpha by 0.1 every 0.1 seconds, about ten steps or one second in all.
            for (float i = 1; i > 0f; i -= 0.1f)
            {
                Color fadedColor = txtMessage.color;
                fadedColor.a = i;
                txtMessage.color = fadedColor;
                yield return wait;
            }
            txtMessage.text = string.Empty;

            // Restores full opacity for the next message.
            txtMessage.color = initialColor;
        }

        #endregion
    }

}

/*
 * Runs the controller once per activation: InitController on each enable, TriggerDestroy on each
 * disable, so it can restart repeatedly.
 */
using UnityEngine;

namespace Selbenix.Enigma

{
    public class ActivityLauncherOnEnable : MonoBehaviour
    {
        [SerializeField] private ActivityController controller;

        private void OnEnable()
        {
            controller.InitController();
        }

        private void OnDisable()
        {
            controller.TriggerDestroy();
        }
    }
}

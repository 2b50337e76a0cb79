/*
 * Runs the listed controllers one after another, starting the first in Start. Each controller's
 * onActivityEnd advances index, unsubscribes and destroys the finished controller, then starts the
 * next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ActivitySequencer : MonoBehaviour
    {
        [SerializeField] List<ActivityController> _controllers;

        private List<ActivityController> controllers
        {
            get
            {
                return _controllers;
            }
        }

        private int index = 0;

        private ActivityController currentController;

        private void Start()
        {
            startController();
        }

        private void handleActivityEnd()
        {
            index++;

            // When the last controller ends, index reaches Count and nothing happens, so that
            // controller stays subscribed and is not destroyed.
            if (index < controllers.Count)
            {
                currentController.onActivityEnd -= handleActivityEnd;

                currentController.TriggerDestroy();

                startController();
            }
        }

        private void startController()
        {
            currentController = controllers[index];

            currentController.InitController();

            currentController.onActivityEnd += handleActivityEnd;
        }
    }
}

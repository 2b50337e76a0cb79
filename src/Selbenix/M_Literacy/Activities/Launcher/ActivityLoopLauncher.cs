/*
 * Keeps one activity running in a loop: Start spawns the prefab as a child, and each time its
 * ActivityController reports the end, the handler unsubscribes, destroys that instance and spawns
 * a fresh one, asking the subclass for a new activity every round.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Launcher
{
    public abstract class ActivityLoopLauncher : MonoBehaviour
    {
        protected GameObject currentActivity;
        [SerializeField]
        private GameObject _prefabActivity;

        protected GameObject prefabActivity
        {
            get
            {
                return _prefabActivity;
            }
        }

        void Start()
        {
            startActivity();
        }

        /// <summary>
        /// Called once per spawned instance, so a subclass may return a different activity each
        /// round.
        /// </summary>
        protected abstract Activity getActivity();

        void startActivity()
        {
            currentActivity = Instantiate(prefabActivity, transform);

            currentActivity.GetComponent<ActivityController>().onActivityEnd += handleActivityEnd;
            currentActivity.GetComponent<ActivityController>().initController(getActivity(), null, true);
        }

        void handleActivityEnd()
        {
            currentActivity.GetComponent<ActivityController>().onActivityEnd -= handleActivityEnd;
            currentActivity.GetComponent<ActivityController>().triggerDestroy();
            Destroy(currentActivity);
            currentActivity = null;
            startActivity();
        }

        void OnDestroy()
        {
            // Drops the subscription on the instance still running, so its end event no longer
            // calls back into this launcher.
            if (currentActivity != null)
                currentActivity.GetComponent<ActivityController>().onActivityEnd -= handleActivityEnd;
        }
    }
}

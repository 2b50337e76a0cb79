/*
 * Base for components that fill the tracker's shared data: Start calls the subclass's
 * initializeTracker once with the configured tracker.
 */
using UnityEngine;

namespace Selbenix.M_Analytics
{
    public abstract class AbstractActivityNotEditableAnalyticsInitializer : MonoBehaviour
    {
        [SerializeField]
        private NorvovelAnalyticsEventTracker _tracker;

        protected NorvovelAnalyticsEventTracker tracker
        {
            get { return _tracker; }
        }

        private void Start()
        {
            initializeTracker();
        }

        protected abstract void initializeTracker();
    }
}

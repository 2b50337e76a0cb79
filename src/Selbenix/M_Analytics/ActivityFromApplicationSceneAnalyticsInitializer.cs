/*
 * Writes the enum name of the configured scene into sharedData.data1, which the tracker reports
 * for ActivityName and ActivitiesLalaEN properties at its next refresh.
 */
using UnityEngine;

namespace Selbenix.M_Analytics
{
    public class ActivityFromApplicationSceneAnalyticsInitializer : AbstractActivityNotEditableAnalyticsInitializer
    {
        [SerializeField]
        private ApplicationScenes _sceneOfActivity;

        protected ApplicationScenes sceneOfActivity
        {
            get { return _sceneOfActivity; }
        }

        protected override void initializeTracker()
        {
            tracker.sharedData.data1 = sceneOfActivity.ToString();
        }
    }
}

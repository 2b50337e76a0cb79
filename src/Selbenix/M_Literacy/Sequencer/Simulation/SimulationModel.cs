/*
 * Stores the settings edited on the simulation screen: the activity name, graphemes, positions and
 * tags. From them it builds an Activity and finds its prefab. The Activity is rebuilt on every
 * read, so it always reflects the latest edits. initModel must run first, because it creates the
 * lists that activityToUse queries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selbenix.Utils;

using Selbenix.M_Literacy.Activities;

namespace Selbenix.M_Literacy.Sequencer.Simulation
{
    public class SimulationModel : MonoBehaviour
    {
        [SerializeField] List<GameObject> _prefabActivities = null;
        IEnumerable<GameObject> prefabActivities { get { return _prefabActivities; } }

        public ActivityName activityName { get; set; }
        public List<string> graphemes { get; set; }
        public GraphemePositions positions { get; set; }
        public List<string> tags { get; set; }

        public GameObject prefabToUse
        {
            get
            {
                // Returns null rather than throwing when no prefab matches, which the controller
                // checks before starting.
                return prefabActivities.FirstOrDefault(go => (go.GetComponent<ActivityView>().prefabType == activityName.getActivityPrefabType()));
            }
        }
        public Activity activityToUse
        {
            get
            {
                // Positions are always set, even when they are None.
                Activity activity = new Activity()
                {
                    name = activityName.ToString(),
                    graphemePositions = positions
                };
                // An empty grapheme list leaves the activity's own default in place.
                if (graphemes.Any())
                {
                    activity.graphemes = graphemes;
                }
                if (tags.Any())
                {
                    // Adds exactly one rule, and only when tags exist. The rule shares the same
                    // graphemes list instance and the same positions as the activity.
                    activity.rules = new List<Rule>
                    {
                        new Rule()
                        {
                            name = RuleName.ContainsAtLeastOneTag.ToString(),
                            graphemes = graphemes,
                            positions = positions,
                            tagsToLookAt = tags
                        }
                    };
                }
                return activity;
            }
        }

        public void initModel()
        {
            activityName = ActivityName.SoundIntroduction;
            graphemes = new List<string>();
            tags = new List<string>();
            positions = GraphemePositions.None;
        }
    }
}

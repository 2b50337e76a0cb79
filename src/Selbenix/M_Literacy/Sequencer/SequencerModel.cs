/*
 * Holds the activity list of one sequence and the index of the activity being played. It resolves
 * that activity to a prefab from a serialized list. The index only changes through updateModel,
 * which keeps it inside the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Selbenix.Utils;
using Selbenix.M_Localization.Core;

using Selbenix.M_Literacy.Activities;

namespace Selbenix.M_Literacy.Sequencer
{
    public class SequencerModel : MonoBehaviour
    {
        [SerializeField] List<GameObject> _prefabActivities = null;
        IEnumerable<GameObject> prefabActivities { get { return _prefabActivities; } }

        public Progression fakeProgression { get; private set; }
        public Progression realProgression { get; private set; }

        public IEnumerable<Activity> activities { get; private set; }
        public int currentIndexActivity { get; private set; }

        /// <summary>
        /// activities is an IEnumerable, so this and Count() enumerate it again on every call.
        /// </summary>
        public Activity activityToPlay { get { return activities.ElementAt(currentIndexActivity); } }
        public GameObject prefabToUse
        {
            get
            {
                // Enum.Parse throws if the stored activity name is not an ActivityName member.
                // First throws if no prefab's ActivityView has the matching prefab type.
                ActivityName activityName = (ActivityName)System.Enum.Parse(typeof(ActivityName), activityToPlay.name);
                return prefabActivities.First(go => (go.GetComponent<ActivityView>().prefabType == activityName.getActivityPrefabType()));
            }
        }

        /// <summary>
        /// A sequence with no activities makes updateModel(0) throw.
        /// </summary>
        public void initModel(Sequence _sequence, Progression _progression)
        {
            activities = _sequence.activities;

            fakeProgression = _progression;

            updateModel(0);
        }

        /// <summary>
        /// Advances by one and stops on the last activity, so it never moves past the end.
        /// </summary>
        public void updateModel()
        {
            if (!isSequenceEnded()) { updateModel(currentIndexActivity + 1); }
        }

        public void updateModel(int _index)
        {
            if (_index < 0 || _index >= activities.Count()) { throw new IndexOutOfRangeException("Index available between 0 and activities.Count"); }
            currentIndexActivity = _index;
        }
        /// <summary>
        /// True while the last activity is current: with 3 activities, index 2 gives 3 &gt;= 3.
        /// </summary>
        public bool isSequenceEnded() { return (currentIndexActivity + 1 >= activities.Count()); }
    }
}

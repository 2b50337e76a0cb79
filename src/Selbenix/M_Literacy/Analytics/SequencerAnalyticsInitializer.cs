/*
 * Sets the tracker's first shared data field to the upper-case zone/sequence tag of the model's
 * fakeProgression. Its indexes are passed as given, without the +1 that getTag(Zone, Sequence)
 * adds, so zone 2 and sequence 3 give "Z02.S03".
 */
using Selbenix.M_Analytics;
using Selbenix.M_Literacy.Sequencer;
using UnityEngine;

namespace Selbenix.M_Literacy.Analytics
{
    public class SequencerAnalyticsInitializer : AbstractActivityNotEditableAnalyticsInitializer
    {
        [SerializeField]
        SequencerModel _sequencerModel;


        SequencerModel sequencerModel => _sequencerModel;

        protected override void initializeTracker()
        {
            tracker.sharedData.data1 = ZonesManager.getTag(sequencerModel.fakeProgression.indexZone, sequencerModel.fakeProgression.indexSequence).ToUpper();
        }
    }
}

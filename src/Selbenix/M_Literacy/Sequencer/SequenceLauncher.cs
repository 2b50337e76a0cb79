/*
 * Carries the chosen sequence across a scene load. The first instance survives loads, and later
 * duplicates destroy themselves. initLauncher looks up the sequence from the zone and sequence
 * indexes through ZonesManager. It stores the sequence and the progression in static properties,
 * which HandleLauncher reads in the next scene.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Sequencer
{
    public class SequenceLauncher : MonoBehaviour
    {
        private static SequenceLauncher instance;


        public static Sequence currentSequence { get; private set; }
        public static Progression progression { get; private set; }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }


        public static void destroyGameObject()
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
            }
        }

        public static void initLauncher(Progression _progression)
        {
            // Without a live instance the call is ignored and the previous values stay.
            if (instance != null)
            {
                currentSequence = ZonesManager.getSequence(_progression.indexZone, _progression.indexSequence);
                progression = _progression;
            }
        }
    }
}

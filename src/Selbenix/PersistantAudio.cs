/*
 * Restarts the attached AudioSource's clip from the start, waits in a coroutine until it stops,
 * then runs an optional callback.
 */
using System.Collections;
using UnityEngine;

namespace Selbenix {
    [RequireComponent(typeof(AudioSource))]
    public class PersistantAudio : MonoBehaviour {
        AudioSource audioSource;

        void Awake() {
            audioSource = GetComponent<AudioSource>();
        }

        public void play(System.Action _callback) {
            StartCoroutine(playAudio(_callback));
        }

        IEnumerator playAudio(System.Action _callback) {
            audioSource.Stop();
            audioSource.Play();
            // If this object is disabled before the clip ends, the coroutine stops and the
            // callback never runs.
            yield return new WaitWhile(() => audioSource.isPlaying);

            if (_callback != null) {
                _callback();
            }
        }
    }
}

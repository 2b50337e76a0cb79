/*
 * Invokes a serialized UnityEvent once after a delay, and can start on its own when enabled.
 * StartTimer first cancels any pending wait, so repeated calls restart the countdown rather than
 * stacking invocations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.UnityTools
{
    public class TriggerEventsAfterDelay : MonoBehaviour
    {
        [SerializeField]
        private float delay; // time before event is triggered

        [SerializeField]
        private bool startTimerOnEnable;

        [SerializeField]
        private UnityEngine.Events.UnityEvent events;

        private Coroutine coroutine;

        private void OnEnable()
        {
            if (startTimerOnEnable)
            {
                StartTimer();
            }
        }

        private void OnDisable()
        {
            // Needed because disabling a MonoBehaviour does not stop its coroutines; without this,
            // a disabled trigger would still fire.
            Stop();
        }

        public void StartTimer()
        {
            Stop();
            // A negative delay fires synchronously inside this call; zero still runs the
            // coroutine, so it fires on a later frame.
            if (delay < 0)
            {
                events.Invoke();
            }
            else
            {
                coroutine = StartCoroutine(WaitAndInvoke());
            }
        }

        private IEnumerator WaitAndInvoke()
        {
            yield return new WaitForSeconds(delay);
            events.Invoke();
        }

        public void Stop()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }
}

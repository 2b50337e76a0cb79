/*
 * A one-shot timer. When Start runs, either called by Unity on startup or called again from code,
 * it waits duration seconds and then raises endTimer. Stop cancels a pending wait, so the event
 * never fires.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Selbenix.Tools.Timers
{
    public class CoroutineTimer : MonoBehaviour, ITimer
    {
        [SerializeField]
        private float _duration;
        public event Action endTimer;

        protected float duration => _duration;

        protected Coroutine coroutine;

        public virtual void Start()
        {
            Stop();
            coroutine = StartCoroutine(TimingCorout());
        }

        protected virtual IEnumerator TimingCorout()
        {
            // WaitForSeconds uses scaled time, so setting Time.timeScale to 0 also pauses the
            // timer.
            yield return new WaitForSeconds(duration);
            endTimer?.Invoke();
        }

        public virtual void Stop()
        {
            if(coroutine != null)
                StopCoroutine(coroutine);
        }
    }
}

/*
 * Invokes one randomly picked UnityEvent from a serialized list, either after a delay or at once
 * when the delay is negative.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Selbenix.UnityTools;
using UnityEngine.Events;

public class TriggerRandomEventAfterDelay : MonoBehaviour
{
    [SerializeField] private float delay;
    [SerializeField] private bool startTimerOnEnable;
    [SerializeField] private UnityEvent[] events;

    private RandomCollection<UnityEvent> randomEvents;
    private Coroutine coroutine;

    void OnEnable()
    {
        // The random collection is rebuilt from the events array on each enable.
        randomEvents = new RandomCollection<UnityEvent>(events);
        if (startTimerOnEnable)
            StartTimer();
    }

    void OnDisable() => Stop();

    /// <summary>
    /// Any running timer is stopped first, so repeated calls restart the wait instead of stacking
    /// invocations. A delay of exactly 0 still goes through the coroutine rather than invoking
    /// immediately.
    /// </summary>
    public void StartTimer()
    {
        Stop();
        if (delay < 0f)
            randomEvents.Get().Invoke();
        else
            coroutine = StartCoroutine(WaitAndInvoke());
    }

    private IEnumerator WaitAndInvoke()
    {
        yield return new WaitForSeconds(delay);
        randomEvents.Get().Invoke();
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

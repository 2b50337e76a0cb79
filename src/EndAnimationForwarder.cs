/*
 * Lets other components react when an animation ends: triggerAnimationEnd raises onActivityEnd for
 * its current subscribers, and does nothing when there are none.
 */
using UnityEngine;
using System;

public class EndAnimationForwarder : MonoBehaviour {

    public event Action onActivityEnd;

    public void triggerAnimationEnd()
    {
        if (onActivityEnd != null)
        {
            onActivityEnd.Invoke();
        }
    }
}

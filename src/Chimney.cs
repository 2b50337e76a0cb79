/*
 * Exposes a public method that raises an inspector-configured smoke event.
 */
using UnityEngine;
using UnityEngine.Events;

public class Chimney : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onThrowSmoke;

    public void ThrowSmoke()
    {
        onThrowSmoke?.Invoke();
    }
}

/*
 * A base forwarder that tags each received value with a fixed serialized key and raises the
 * subclass's two-argument event. One listener can then tell several senders apart by their keys.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Forwarders
{
    public abstract class KeyedElementForwarder<T> : MonoBehaviour, IForwarder<T>
    {
        [SerializeField]
        private string key;

        protected abstract UnityEvent<string, T> forwardEvent { get; }

        public void Forward(T obj)
        {
            forwardEvent.Invoke(key, obj);
        }
    }
    
}

/*
 * Forwards a bool, together with the configured key, through an inspector-assigned string-and-bool
 * event.
 */
using Selbenix.Enigma.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Forwarders
{
    public class KeyedBoolForwarder : KeyedElementForwarder<bool>
    {
        [SerializeField]
        private StringBoolEvent keyedElement;
        protected override UnityEvent<string, bool> forwardEvent => keyedElement;
    }
}

/*
 * A base for toggles that hold one boolean state. Each time the state is assigned, it pushes the
 * matching on or off value of type T through a UnityEvent that the subclass supplies.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix
{
    public abstract class Switcher<T> : MonoBehaviour, ISwitcher
    {
        private bool currentState;
        public bool CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                currentState = value;
                // The event fires on every assignment, even when the value does not change.
                // Reading CurrentState never fires it.
                OnSwitch.Invoke(CurrentState ? ObjToSendWhenOn : ObjToSendWhenOff);
            }
        }

        protected abstract UnityEvent<T> OnSwitch { get; }
        protected abstract T ObjToSendWhenOn {get;}
        protected abstract T ObjToSendWhenOff {get;}
    }
}

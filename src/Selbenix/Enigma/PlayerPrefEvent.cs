/*
 * A component base that, when RaiseCurrentPlayerPref is called, reads its PlayerPref asset's value
 * and invokes a UnityEvent with it. Subclasses provide the asset and the event.
 */
using Selbenix.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    public abstract class PlayerPrefEvent<T> : MonoBehaviour
    {
        protected abstract PlayerPref<T> PlayerPref{get;}

        protected abstract UnityEvent<T> CurrentPlayerPref{get;}

        public virtual void RaiseCurrentPlayerPref()
        {
            CurrentPlayerPref.Invoke(PlayerPref.CurrentPlayerPref);
        }
    }
}

/*
 * A base validator. CheckObjects asks the subclass's Accept whether the object passes, then
 * announces the outcome through both an inspector UnityEvent and a C# event. Listeners wired in
 * the scene and subscribers added in code are therefore both notified.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Checkers
{
    public abstract class Checker<T> : MonoBehaviour, IChecker<T>
    {
        [SerializeField]
        protected UnityEvent onCheckValidEvent;
        [SerializeField]
        protected UnityEvent onCheckInvalidEvent;

        public event System.Action onCheckValid;
        public event System.Action onCheckInvalid;

        public void CheckObjects(T _object)
        {
            if(Accept(_object))
            {
                NotifyOnCheckValid();
            }else
            {
                NotifyOnCheckInvalid();
            }
        }

        public abstract bool Accept(T _obj);

        /// <summary>
        /// The serialized UnityEvent runs before the code subscribers. Either one is skipped when
        /// it is null, so a checker with no listeners reports nothing and does not throw.
        /// </summary>
        private void NotifyOnCheckValid()
        {
            if(onCheckValidEvent != null)
                onCheckValidEvent.Invoke();
            if(onCheckValid != null)
                onCheckValid();
        }

        private void NotifyOnCheckInvalid()
        {
            if(onCheckInvalidEvent != null)
                onCheckInvalidEvent.Invoke();
            if(onCheckInvalid != null)
                onCheckInvalid();
        }
    }
}

// Part of the stand-in of the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent with
// run-time listeners). Listeners sit in a serializable list, so Instantiate's clone copies them and points
// those of cloned objects at the clones; a listener whose target object was destroyed is skipped.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<Delegate> m_Calls = new List<Delegate>();

        protected void addCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        // A copy, so listeners added while the event runs change only the next Invoke.
        protected IEnumerable<Delegate> callsToInvoke()
        {
            foreach (Delegate d in m_Calls.ToArray())
                if (allowInvoke(d)) yield return d;
        }

        // As in Unity: a call on a destroyed UnityEngine.Object is not made.
        private static bool allowInvoke(Delegate d) => !(d.Target is Object o) || o != null;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => addCall(call);

        public void Invoke()
        {
            foreach (Delegate d in callsToInvoke()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => addCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in callsToInvoke()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => addCall(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in callsToInvoke()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}

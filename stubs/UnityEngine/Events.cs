// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Two lists, as in Unity: persistent calls (what a scene file wires; the host adds them with
    /// AddPersistentListener, a stand-in member) run first and are not touched by RemoveAllListeners;
    /// runtime listeners follow in the order added. Invoke works on a snapshot and skips a call whose
    /// target object has been destroyed.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> persistent = new List<Delegate>(), calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();
        protected void AddCall(Delegate d) => calls.Add(d);
        protected void AddPersistentCall(Delegate d) => persistent.Add(d);
        protected IEnumerable<T> Snapshot<T>() where T : Delegate =>
            persistent.Concat(calls).Cast<T>().ToArray().Where(d => !(d.Target is Object o) || o != null);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);
        public void Invoke() { foreach (UnityAction c in Snapshot<UnityAction>()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistentCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot<UnityAction<T0>>()) c(arg0); }
    }
}

// Stand-in for UnityEngine.Events (engine): events with runtime listeners, and persistent ones (set in
// the editor: an object and a method name, kept by Instantiate and pointed at the copy's object).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void RemoveAllListeners() { Listeners.Clear(); }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        protected void InvokePersistent()
        {
            InvokePersistent(Type.EmptyTypes);
        }

        /// <summary>Static calls take no argument; dynamic ones (set with the event's own argument types) take the event's arguments.</summary>
        protected void InvokePersistent(Type[] types, params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                if (call.target != null)
                    call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, call.dynamic ? types : Type.EmptyTypes, null)
                        ?.Invoke(call.target, call.dynamic ? args : null);
        }

        protected void Add(Delegate d) { Listeners.Add(d); }
        /// <summary>
        /// Removes only the last equal delegate; Unity removes every listener with that target and
        /// method.
        /// </summary>
        protected void Remove(Delegate d) { int i = Listeners.LastIndexOf(d); if (i >= 0) Listeners.RemoveAt(i); }
        protected Delegate[] Current() { return Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (Delegate d in Current()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(new[] { typeof(T0) }, arg0); foreach (Delegate d in Current()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        /// <summary>
        /// Persistent calls are skipped here; Unity invokes them for two-argument events too.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Current()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }

    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal bool dynamic;
    }
}

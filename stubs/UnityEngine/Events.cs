// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with persistent (scene-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listener lists for events, run persistent ones first. Unlike Unity, UnityEventBase here has
    /// no persistent-call queries or toggles such as GetPersistentEventCount or
    /// SetPersistentListenerState. A persistent call always gets the event's own arguments, or
    /// none, and never arguments stored with the call.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Persistent calls are what a scene file wires; they survive RemoveAllListeners and are copied by Instantiate.
        private List<KeyValuePair<object, MethodInfo>> m_PersistentCalls = new List<KeyValuePair<object, MethodInfo>>();
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        /// <summary>For the host: wires a listener as a scene file would.</summary>
        public void AddPersistentListener(Delegate call) => m_PersistentCalls.Add(new KeyValuePair<object, MethodInfo>(call.Target, call.Method));

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }

        protected void RemoveCall(Delegate call) => m_Calls.Remove(call);

        public void RemoveAllListeners() => m_Calls.Clear();

        protected void InvokeCalls(params object[] args)
        {
            try
            {
                foreach (var p in m_PersistentCalls.ToArray())
                {
                    if (p.Key is Object o && !o) continue;
                    p.Value.Invoke(p.Key, p.Value.GetParameters().Length == 0 ? null : args);
                }
                foreach (var d in m_Calls.ToArray()) d.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal UnityEventBase CloneFor(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.m_PersistentCalls = m_PersistentCalls.Select(p => new KeyValuePair<object, MethodInfo>(remap(p.Key), p.Value)).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke() => InvokeCalls();
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0) => InvokeCalls(arg0);
    }
}

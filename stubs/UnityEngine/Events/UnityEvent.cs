// Stand-in for UnityEngine.Events: listeners held as delegates; a cloned prefab's listeners point into the clone, as persistent calls do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_calls = new List<Delegate>();

        public void RemoveAllListeners() => m_calls.Clear();
        protected void AddCall(Delegate call) => m_calls.Add(call);
        protected void RemoveCall(Delegate call) => m_calls.RemoveAll(d => d.Equals(call));

        // a copy with the same listeners (Instantiate); a listener on an object of the cloned hierarchy calls its clone
        internal UnityEventBase CloneEvent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in m_calls)
                copy.m_calls.Add(d.Target is Object o && map.TryGetValue(o, out var clone) ? Delegate.CreateDelegate(d.GetType(), clone, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray()) call(arg0);
        }
    }
}

// Stand-in for UnityEngine.Events: listeners held as delegates; a cloned prefab's listeners point into the clone, as persistent calls do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_calls = new List<Delegate>();

        protected void AddCall(Delegate call) => m_calls.Add(call);
        protected void RemoveCall(Delegate call) => m_calls.RemoveAll(d => d.Equals(call));

        // a copy with the same listeners (Instantiate); a listener on an object of the cloned hierarchy calls its clone,
        // and one with an argument (a lambda over such an object, e.g. SetActive(false)) calls it on the clone
        internal UnityEventBase CloneEvent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in m_calls)
            {
                var target = CloneTarget(d.Target, map);
                copy.m_calls.Add(target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CloneTarget(object target, Dictionary<Object, Object> map)
        {
            if (target is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            var captured = target?.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.GetValue(target) is Object v && map.ContainsKey(v)).ToList();
            if (captured == null || captured.Count == 0) return target;
            var copy = s_memberwiseClone.Invoke(target, null);
            foreach (var f in captured) f.SetValue(copy, map[(Object)f.GetValue(target)]);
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

// Stand-in for UnityEngine.GameObject (engine core): plain, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly RectTransform m_transform;
        internal bool m_active = true, m_ddol, m_asset;

        /// <summary>
        /// Any string is stored as the tag, and CompareTag below only compares strings; Unity
        /// rejects a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this(true, "New Game Object") { }
        public GameObject(string name) : this(true, name) { }
        public GameObject(string name, params Type[] components) : this(true, name)
        {
            foreach (var t in components) AddComponent(t);
        }

        // register = false: not placed in the scene (prefab assets, clones before placement)
        internal GameObject(bool register, string name)
        {
            m_name = name;
            m_transform = new RectTransform { m_gameObject = this };
            m_components.Add(m_transform);
            if (register) EngineHost.s_roots.Add(m_transform);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        internal bool IsAsset
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent != null) t = t.m_parent;
                return t.m_gameObject.m_asset;
            }
        }

        // active in the scene: its components get Awake/Start/Update/coroutines
        internal bool Live => !m_destroyed && activeInHierarchy && !IsAsset;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = Live;
            m_active = value;
            if (was != Live) EngineHost.SetLive(this, Live, true);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.s_all.Add(c);
            if (Live) EngineHost.TryAwake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, includeInactive || activeInHierarchy, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, includeInactive || activeInHierarchy, includeInactive, l, false);
            return l.ToArray();
        }

        static void Collect<T>(GameObject go, bool ok, bool inactive, List<T> l, bool one)
        {
            if (!ok) return;
            foreach (var c in go.m_components)
                if (!c.m_destroyed && c is T t) { l.Add(t); if (one) return; }
            foreach (var ch in go.m_transform.m_children)
            {
                Collect(ch.m_gameObject, inactive || ch.m_gameObject.m_active, inactive, l, one);
                if (one && l.Count > 0) return;
            }
        }

        // active scene object by name
        public static GameObject Find(string name)
        {
            foreach (var go in EngineHost.SceneObjects)
                if (go.m_name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        // every MonoBehaviour of an active GameObject (Unity sends nothing to inactive objects)
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            if (activeInHierarchy)
                foreach (var c in m_components.ToArray())
                    if (!c.m_destroyed && c is MonoBehaviour && EngineHost.FindMethod(c.GetType(), methodName) != null)
                    {
                        found = true;
                        EngineHost.Call(c, methodName, value);
                    }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}

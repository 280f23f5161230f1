// Stand-in for UnityEngine.Transform and RectTransform (engine core): hierarchy and plain values, no matrices.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition, m_localScale = Vector3.one;
        internal Quaternion m_localRotation = Quaternion.identity;

        internal Transform() { }

        List<Transform> Siblings => m_parent != null ? m_parent.m_children : EngineHost.s_roots;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        // world = parent's world + local (no rotation or scale)
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.position + m_localPosition;
            set => m_localPosition = m_parent == null ? value : value - m_parent.position;
        }
        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        /// <summary>
        /// Gives the local rotation without the parent's; Unity's rotation is the world rotation.
        /// </summary>
        public Quaternion rotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// Fixed axes that ignore the rotation; Unity's right and forward turn with the transform.
        /// </summary>
        public Vector3 right => new Vector3(1, 0, 0);
        public Vector3 forward => Vector3.forward;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == m_parent) return;
            var world = position;
            bool was = m_gameObject.Live;
            Siblings.Remove(this);
            m_parent = parent;
            if (parent != null || !m_gameObject.m_asset) Siblings.Add(this);
            if (worldPositionStays) position = world;
            if (was != m_gameObject.Live) EngineHost.SetLive(m_gameObject, m_gameObject.Live, true);
        }

        // direct child by name ("a/b" walks down)
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_children.Find(c => c.m_gameObject.m_name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (!s.Remove(this)) return;
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 m_sizeDelta = new Vector2(100, 100), m_anchorMin = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }

        // the local x/y (anchors and pivot are not laid out)
        public Vector2 anchoredPosition
        {
            get => m_localPosition;
            set => m_localPosition = new Vector3(value.x, value.y, m_localPosition.z);
        }

        public Rect rect => new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y);

        internal void CopyFrom(RectTransform s)
        {
            m_localPosition = s.m_localPosition; m_localRotation = s.m_localRotation; m_localScale = s.m_localScale;
            m_sizeDelta = s.m_sizeDelta; m_anchorMin = s.m_anchorMin; m_pivot = s.m_pivot;
        }
    }
}

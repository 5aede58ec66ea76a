// Stand-in for the Unity engine: Transform with parent/child, local and world position and scale (no rotation maths).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform[] Children { get { return m_children.ToArray(); } }

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = m_gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (newParent != null) newParent.m_children.Add(this);
            // Only the world position is kept here; Unity's SetParent with worldPositionStays also
            // keeps the world rotation and scale.
            if (worldPositionStays) position = world;
            bool now = m_gameObject.activeInHierarchy;
            if (!was && now) m_gameObject.Activate();
            else if (was && !now) m_gameObject.Deactivate();
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // The world position adds the parent's scaled offset but ignores parent rotation,
            // which Unity applies; TransformPoint below does the same.
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 s = m_parent.lossyScale;
                Vector3 d = value - m_parent.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Quaternion rotation
        {
            // Here the world rotation is just the local one, and eulerAngles below reads it too;
            // in Unity both include the parents' rotations.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 d = p - position;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        // Directions follow the rotation about z only (the game is 2D).
        public Vector3 right
        {
            get { float a = eulerAngles.z * Mathf.PI / 180f; return new Vector3((float)System.Math.Cos(a), (float)System.Math.Sin(a), 0f); }
            set { eulerAngles = new Vector3(0f, 0f, (float)(System.Math.Atan2(value.y, value.x) * 180.0 / System.Math.PI)); }
        }

        public Vector3 up
        {
            get { float a = eulerAngles.z * Mathf.PI / 180f; return new Vector3(-(float)System.Math.Sin(a), (float)System.Math.Cos(a), 0f); }
            set { eulerAngles = new Vector3(0f, 0f, (float)(System.Math.Atan2(-value.x, value.y) * 180.0 / System.Math.PI)); }
        }

        public void Translate(Vector3 translation) { position += translation; }
    }
}

// Stand-in for the Unity engine: GameObject, Component, Behaviour and message delivery.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        bool m_destroying;
        internal readonly bool m_isAsset;
        readonly Transform m_transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            m_isAsset = !register;
            if (register) s_all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_isAsset || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        // Awake (once) then OnEnable for every component that has become active in the hierarchy.
        internal void Activate()
        {
            foreach (Component c in m_components.ToArray())
            {
                if (!activeInHierarchy) return;
                c.Wake();
            }
            foreach (Transform child in m_transform.Children)
            {
                if (child.gameObject.m_activeSelf) child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (Component c in m_components.ToArray())
            {
                if (c is Behaviour b && b.m_enabled && b.m_awoken) b.Disabled();
            }
            foreach (Transform child in m_transform.Children)
            {
                if (child.gameObject.m_activeSelf) child.gameObject.Deactivate();
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
        }

        public Component GetComponent(string type)
        {
            return m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_transform.Children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Delivered even when the object is inactive; Unity sends no messages to inactive
            // objects.
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Messages.Find(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Messages.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag, defined or not, just gives null when nothing matches; Unity throws for a
            // tag that is not defined.
            return s_all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }

        internal override void DestroyNow()
        {
            if (m_destroyed || m_destroying) return;
            m_destroying = true;
            // OnDisable runs once: what it does to the object (SetActive, a new parent) cannot wake it again.
            bool active = activeInHierarchy;
            m_activeSelf = false;
            if (active) Deactivate();
            foreach (Transform child in m_transform.Children) child.gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray()) c.DestroyNow();
            m_transform.SetParent(null, false);
            s_all.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public bool CompareTag(string t) { return m_gameObject.tag == t; }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

        internal virtual void Wake() { m_awoken = true; }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is Behaviour b && b.m_enabled && b.m_awoken && m_gameObject.activeInHierarchy) b.Disabled();
            if (m_awoken) Messages.Send(this, "OnDestroy");
            m_gameObject.m_components.Remove(this);
            base.DestroyNow();
            // Destroying a Transform takes the whole object with it here; Unity refuses to destroy
            // a Transform and logs an error.
            if (this is Transform) m_gameObject.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!m_awoken || !m_gameObject.activeInHierarchy) return;
                if (value) Enabled(); else Disabled();
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }

        internal override void Wake()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Messages.Send(this, "Awake");
            }
            if (m_enabled && !m_destroyed && m_gameObject.activeInHierarchy) Enabled();
        }

        internal virtual void Enabled()
        {
            Messages.Send(this, "OnEnable");
            EngineLoop.Track(this);
        }

        internal virtual void Disabled()
        {
            Messages.Send(this, "OnDisable");
        }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (s_cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            s_cache[(type, name)] = found;
            return found;
        }

        public static object Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            return Invoke(c, m, m.GetParameters().Length == 0 ? null : args);
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        public static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}

// Stand-in for the Unity engine: the frame loop, scene loading and scene wiring that Unity's player does; the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_tracked = new HashSet<MonoBehaviour>();
        static readonly List<(Object obj, float due)> s_destroys = new List<(Object, float)>();
        static readonly List<(string name, bool additive, AsyncOperation op)> s_loads = new List<(string, bool, AsyncOperation)>();
        static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> s_prefabBuilders = new Dictionary<string, Action<GameObject>>();
        static float s_fixedTime;

        /// <summary>The number of the frame being run.</summary>
        public static int Frame { get; private set; }

        /// <summary>Raised after a scene has loaded, with its name.</summary>
        public static event Action<string> SceneLoaded;

        /// <summary>Raised for each blank component that Place creates, before anything wakes.</summary>
        public static event Action<Component> BlankPlaced;

        /// <summary>A scene's content is not written: a scene loads blank unless a builder is registered for it.</summary>
        public static void RegisterScene(string name, Action builder) { s_sceneBuilders[name.ToLower()] = builder; }

        /// <summary>A prefab's content is not written either: one loaded from Resources is blank unless a builder says what it holds.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> builder) { s_prefabBuilders[path.ToLower()] = builder; }

        internal static void BuildPrefab(string path, GameObject prefab)
        {
            if (s_prefabBuilders.TryGetValue(path.ToLower(), out Action<GameObject> builder)) builder(prefab);
        }

        /// <summary>A prefab asset, as a scene references it: never active itself; Instantiate makes scene copies.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        /// <summary>Places a scene object: wires its empty serialized references with what is under it by the field's name, else blank children, then activates it.</summary>
        public static GameObject Place(GameObject go, bool active = true)
        {
            go.SetActive(false);
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) Wire(c, new HashSet<Type>());
            go.SetActive(active);
            return go;
        }

        static void Wire(Component c, HashSet<Type> path)
        {
            if (!(c is MonoBehaviour) || !path.Add(c.GetType())) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    if (ft.IsArray && IsWirable(ft.GetElementType()) && (value == null || ((Array)value).Length == 0))
                    {
                        // Unity leaves an unassigned serialized array empty; here it gets six
                        // blank children named after the field plus an index from 0 to 5.
                        var array = Array.CreateInstance(ft.GetElementType(), 6);
                        for (int i = 0; i < array.Length; i++) array.SetValue(Blank(c, f.Name + i, ft.GetElementType(), path), i);
                        f.SetValue(c, array);
                    }
                    else if (IsWirable(ft) && (Object)value == null)
                    {
                        // Unity leaves an unassigned reference null; here it points at a
                        // same-named object under this one, else at a new blank child.
                        f.SetValue(c, Held(c.transform, f.Name, ft) ?? Blank(c, f.Name, ft, path));
                    }
                }
            }
            path.Remove(c.GetType());
        }

        // What the scene holds under the object by the field's name is what the reference points at.
        static Object Held(Transform under, string name, Type type)
        {
            foreach (Transform child in under.Children)
            {
                if (child.name == name) return type == typeof(GameObject) ? child.gameObject : (Object)child.GetComponent(type);
                Object found = Held(child, name, type);
                if (found) return found;
            }
            return null;
        }

        static bool IsWirable(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform));
        }

        static Object Blank(Component owner, string name, Type type, HashSet<Type> path)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return go;
            Component added = go.AddComponent(type);
            foreach (Component c in go.GetComponents<Component>()) Wire(c, path);
            BlankPlaced?.Invoke(added);
            return added;
        }

        /// <summary>Clears every object, timer and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_all.ToArray()) if (!go.transform.root.gameObject.m_isAsset) go.DestroyNow();
            s_behaviours.Clear();
            s_tracked.Clear();
            s_destroys.Clear();
            s_loads.Clear();
            s_sceneBuilders.Clear();
            s_prefabBuilders.Clear();
            SceneLoaded = null;
            BlankPlaced = null;
            Time.Reset();
            Application.loadedLevelName = "";
        }

        internal static void Track(MonoBehaviour b)
        {
            if (s_tracked.Add(b)) s_behaviours.Add(b);
        }

        internal static void Track(Behaviour b)
        {
            if (b is MonoBehaviour mb) Track(mb);
        }

        internal static void ScheduleDestroy(Object obj, float t) { s_destroys.Add((obj, Time.time + t)); }

        internal static AsyncOperation LoadLevel(string name, bool additive)
        {
            var op = new AsyncOperation();
            s_loads.Add((name, additive, op));
            return op;
        }

        /// <summary>Runs one frame of deltaTime seconds (real time; scaled by Time.timeScale for game time).</summary>
        public static void Step(float deltaTime)
        {
            Frame++;
            Time.Advance(deltaTime);

            MonoBehaviour[] live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
            {
                if (b.m_started || !Runs(b)) continue;
                b.m_started = true;
                object started = Messages.Send(b, "Start");
                if (started is IEnumerator routine) b.StartCoroutine(routine);
            }

            if (Time.timeScale > 0f)
            {
                s_fixedTime += Time.deltaTime;
                // Runs every due fixed step however long the frame was; Unity caps this catch-up
                // with Time.maximumDeltaTime.
                while (s_fixedTime >= Time.fixedDeltaTime)
                {
                    s_fixedTime -= Time.fixedDeltaTime;
                    foreach (MonoBehaviour b in live) if (b.m_started && Runs(b)) Messages.Send(b, "FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
            }

            foreach (MonoBehaviour b in live) if (b.m_started && Runs(b)) Messages.Send(b, "Update");

            RunCoroutines(false);
            foreach (MonoBehaviour b in live) if (b.m_started && Runs(b)) Messages.Send(b, "LateUpdate");
            RunCoroutines(true);

            foreach (var d in s_destroys.ToArray())
            {
                if (Time.time < d.due) continue;
                s_destroys.Remove(d);
                if (d.obj) d.obj.DestroyNow();
            }

            foreach (var load in s_loads.ToArray())
            {
                s_loads.Remove(load);
                LoadNow(load.name, load.additive);
                load.op.isDone = true;
            }
        }

        static bool Runs(MonoBehaviour b) { return b && b.m_enabled && b.gameObject.activeInHierarchy; }

        static MonoBehaviour[] LiveBehaviours()
        {
            foreach (MonoBehaviour dead in s_behaviours.Where(b => !b).ToArray())
            {
                s_behaviours.Remove(dead);
                s_tracked.Remove(dead);
            }
            return s_behaviours.ToArray();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!b || !b.gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in b.m_coroutines.ToArray())
                {
                    if (c.m_done || c.AtEndOfFrame != endOfFrame || !c.Ready) continue;
                    c.Advance();
                    if (c.m_done) b.m_coroutines.Remove(c);
                }
            }
        }

        static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in GameObject.s_all.ToArray())
                {
                    if (go && go.transform.parent == null && !go.m_keepOnLoad) go.DestroyNow();
                }
                Application.loadedLevelName = name;
            }
            if (s_sceneBuilders.TryGetValue(name.ToLower(), out Action builder)) builder();
            SceneLoaded?.Invoke(name);
        }
    }
}

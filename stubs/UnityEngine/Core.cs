// Stand-in for the Unity engine: Time, Debug, PlayerPrefs, Application, Resources, assets, attributes and device facts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get { return EngineLoop.Frame; } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Raised for each error or exception logged; the host and tests watch it.</summary>
        public static event Action<string> ErrorLogged;

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            ErrorLogged?.Invoke(Convert.ToString(message));
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
            ErrorLogged?.Invoke(e.ToString());
        }

    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;

        /// <summary>
        /// Prefs live in a JSON file here and are saved at process exit; Unity keeps them in a
        /// platform store such as the Windows registry.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                }
                return s_values;
            }
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }

        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        /// <summary>From the setting SPEEDRUNNING_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("SPEEDRUNNING_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".speedrunning");
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// Only logs the address; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // Every scene counts as in the build; one whose content is not written loads blank.
        public static bool CanStreamedLevelBeLoaded(string name) { return true; }

        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name, false); }
        public static void LoadLevelAdditive(string name) { EngineLoop.LoadLevel(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.LoadLevel(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.LoadLevel(name, true); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed in this stub; Unity reports the real device model.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; in Unity these are read-only and follow the actual window
        /// size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
        public byte[] bytes { get { return m_bytes; } }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, even for an unknown name, where Unity returns null.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Shader shader;
    }

    public static class Resources
    {
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>
        /// Defaults to GameObject here; Unity's one-argument Load accepts an asset of any type.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A file under Resources (any extension) loads as a TextAsset; anything else is a blank placeholder of the asked type (a GameObject holds what the host registered for it).</summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file != null && (type == typeof(GameObject) || type.IsAssignableFrom(typeof(TextAsset))))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            Object placeholder = Placeholder(Path.GetFileName(path), type);
            if (placeholder is GameObject prefab) EngineLoop.BuildPrefab(path, prefab);
            return placeholder;
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, false);
                return type == typeof(GameObject) ? go : (Object)(go.GetComponent(type) ?? go.AddComponent(type));
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Ignores the bytes: the bundle holds nothing but blank placeholders.
        /// </summary>
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
        public Object mainAsset { get { return Resources.Placeholder(name, typeof(GameObject)); } }
        /// <summary>
        /// Always empty here, unlike Unity, which returns the bundle's assets of that type.
        /// </summary>
        public Object[] LoadAll(Type type) { return new Object[0]; }
        public Object Load(string name) { return Resources.Placeholder(name, typeof(GameObject)); }
        public Object Load(string name, Type type) { return Resources.Placeholder(name, type); }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Reads file:// addresses from disk and others over HTTP, in the background.</summary>
    public class WWW : IDisposable
    {
        readonly Task<byte[]> m_task;

        public WWW(string url)
        {
            this.url = url;
            m_task = url.StartsWith("file://")
                ? Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)))
                : new HttpClient().GetByteArrayAsync(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_task.IsCompleted; } }
        /// <summary>
        /// Jumps straight from 0 to 1; Unity's progress also reports partial downloads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return m_task.IsFaulted ? m_task.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(bytes); } }
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Min and max are dropped; Unity's attribute keeps them in public fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    /// <summary>AddComponent adds the required component first, as in Unity.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    public enum Space { World, Self }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        // The project's layer settings are not in the sources: Floor, Enemy and Projectile follow LayerConst.
        static readonly string[] s_names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "",
            "Floor", "", "Enemy", "Projectile", "ObstacleCreater", "BigOrb",
        };

        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(s_names, name);
            return i >= 0 ? i : -1;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

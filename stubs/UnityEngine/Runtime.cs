// Stand-in for Unity's runtime services (Time, Input, PlayerPrefs, Resources, Debug, Application, the
// device) and for its rendering, sound and physics components, which keep their state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime services with fixed or host-set values. Input is held until it is
    /// cleared, PlayerPrefs mirror a tab-separated file, and Resources reads files beside the
    /// program. The rendering, sound and physics components only hold their state.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { None, R, UpArrow, DownArrow }
    public enum TouchPhase { Began }
    public struct Touch { public TouchPhase phase; }

    /// <summary>The host sets a touch or a key for one frame.</summary>
    public static class Input
    {
        static bool _touch;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        public static int touchCount => _touch ? 1 : 0;
        /// <summary>
        /// The index is ignored and each touch is in phase Began, where Unity reports each touch's
        /// own phase.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
        public static bool GetKey(KeyCode key) => _keys.Contains(key);
        /// <summary>
        /// Gives the same answer as GetKey, while Unity's GetKeyDown is true only in the frame the
        /// key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        public static void Tap() { _touch = true; }
        public static void Press(KeyCode key) { _keys.Add(key); }
        internal static void Clear() { _touch = false; _keys.Clear(); }
    }

    /// <summary>
    /// In memory for the run; once given a file (as the device keeps each app's prefs), it reads it and writes
    /// it after each change, a key a line: key, "int" or "string", value, split by tabs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        static string _file;

        public static string file
        {
            get => _file;
            set
            {
                _file = value;
                _values.Clear();
                if (!File.Exists(value)) return;
                foreach (string[] parts in File.ReadAllLines(value).Select(line => line.Split('\t', 3)))
                    _values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
            }
        }

        static void Save()
        {
            if (_file != null)
                File.WriteAllLines(_file, _values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { _values[key] = value; Save(); }
        public static void SetString(string key, string value) { _values[key] = value; Save(); }
        public static void DeleteAll() { _values.Clear(); Save(); }
    }

    public class TextAsset : Object { public string text { get; internal set; } }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    /// <summary>Loads from the Resources folder shipped beside the program; the path has no extension.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".png")) return new Sprite { name = name };
            return new TextAsset { name = name, text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Debug
    {
        /// <summary>
        /// Always true, where Unity reports whether the build is a development build.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The last URL opened (the stand-in keeps it).</summary>
        public static string openedURL { get; private set; }
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in MB; the host or a test may set it to play a small phone.</summary>
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class QualitySettings
    {
        static int _level = 2;
        public static void SetQualityLevel(int index) { _level = index; }
        public static int GetQualityLevel() => _level;
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 x 1920, where Unity reports the display's resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1080, height = 1920 };
    }

    public enum HideFlags { None, DontSave = 52 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        /// <summary>Null for a shader that no one made.</summary>
        public static Shader Find(string name) => _shaders.TryGetValue(name, out var s) ? s : null;
        /// <summary>Makes a shader that Find then returns (the stand-in's way to have one).</summary>
        public static Shader Create(string name) => _shaders[name] = new Shader { name = name };
        public static int PropertyToID(string name) => _ids.TryGetValue(name, out var id) ? id : _ids[name] = _ids.Count + 1;
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        /// <summary>
        /// The shader is ignored, and values start empty, so GetFloat gives 0 and GetColor gives
        /// default until they are set.
        /// </summary>
        public Material(Shader shader) { }
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) { _values[id] = value; }
        public float GetFloat(string name) => _values.TryGetValue(Shader.PropertyToID(name), out var v) ? (float)v : 0f;
        public void SetColor(string name, Color value) { _values[Shader.PropertyToID(name)] = value; }
        public Color GetColor(string name) => _values.TryGetValue(Shader.PropertyToID(name), out var v) ? (Color)v : default;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class Camera : Behaviour { public float fieldOfView { get; set; } = 60f; }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
    public class Canvas : Behaviour { public RenderMode renderMode { get; set; } }
    public class CanvasGroup : Component { public float alpha { get; set; } = 1f; }

    public class CanvasRenderer : Component
    {
        Color _color = Color.white;
        public void SetAlpha(float alpha) { _color.a = alpha; }
        public float GetAlpha() => _color.a;
        public void SetColor(Color color) { _color = color; }
        public Color GetColor() => _color;
    }

    public class TextMesh : Component { public string text { get; set; } }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag, which never goes false, where Unity clears isPlaying when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>Keeps the triggers that are set; GetBool reads one.</summary>
    public class Animator : Behaviour
    {
        readonly HashSet<string> _triggers = new HashSet<string>();
        /// <summary>
        /// A trigger stays set until ResetTrigger, where Unity's transitions consume it.
        /// </summary>
        public void SetTrigger(string name) { _triggers.Add(name); }
        public void ResetTrigger(string name) { _triggers.Remove(name); }
        public bool GetBool(string name) => _triggers.Contains(name);
        /// <summary>
        /// Always false, so no transition is ever reported.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 angularVelocity { get; set; }

        /// <summary>Adds the torque, turned by the body's rotation, for this frame; held to maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var v = angularVelocity + transform.rotation * torque * Time.deltaTime;
            angularVelocity = v.magnitude > maxAngularVelocity ? v * (maxAngularVelocity / v.magnitude) : v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
}

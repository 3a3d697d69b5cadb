// Stand-in for the Unity player loop (not a Unity API): the messages by name, coroutines, the frame
// loop, scene loads, Instantiate's copy, Destroy at the end of the frame, and prefabs. The host and the
// tests call Frame, Run, RegisterScene, Prefab and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static string _pendingScene;
        static int _loading;
        static int _phase;
        const int UpdatePhase = 1, EndOfFramePhase = 2;

        internal static string activeScene = "";
        internal static int frameCount;
        internal static double time;

        /// <summary>Game time of one frame.</summary>
        public static float Step = 1f / 60f;

        /// <summary>Exceptions thrown by the scripts, logged as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        internal static void LoadScene(string name)
        {
            if (!_scenes.ContainsKey(name))
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else
                _pendingScene = name;
        }

        /// <summary>An asset object: never in the scene, never updated; its clones are live.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            _loading++;
            var go = new GameObject(name, components) { asset = true };
            objects.Remove(go);
            _loading--;
            return go;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
                activeScene = scene;
                _loading++;
                try { _scenes[scene](); } finally { _loading--; }
            }
            _phase = 0;
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) Wake(go);
            foreach (var mb in Behaviours())
                if (!mb.started && mb.enabled && mb.awoken && Live(mb)) { mb.started = true; Message(mb, "Start"); }
            _phase = UpdatePhase;
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabled && Live(mb)) Message(mb, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.waitOn == null && !(c.waitKind is WaitForEndOfFrame) && frameCount >= c.frame && time >= c.time) Resume(c);
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabled && Live(mb)) Message(mb, "LateUpdate");
            _phase = EndOfFramePhase;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.waitKind is WaitForEndOfFrame && frameCount >= c.frame) Resume(c);
            foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.Clear();
            frameCount++;
            time += Step;
            _phase = 0;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - Step / 2;
            do Frame(); while (time < end);
        }

        /// <summary>A fresh engine: the scene's objects, coroutines, time, input and PlayerPrefs go; the
        /// DontDestroyOnLoad objects and the project's static state stay, as in a running app.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
            coroutines.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            _pendingScene = null;
            activeScene = "";
            frameCount = 0;
            time = 0;
            Step = 1f / 60f;
            Input.Clear();
            PlayerPrefs.DeleteAll();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.go.activeInHierarchy;

        static void Message(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!_messages.TryGetValue(key, out var method))
            {
                for (var t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _messages[key] = method;
            }
            if (method != null) Call(mb, method, null);
        }

        internal static void Call(object target, MethodInfo method, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Awake and OnEnable for what has become active (not while a scene is being built).</summary>
        internal static void Wake(GameObject go)
        {
            if (_loading > 0 || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (_loading > 0 || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && Live(mb)) { mb.onEnabled = true; Message(mb, "OnEnable"); }
        }

        /// <summary>OnDisable for what is no longer active; its coroutines end.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Stop(c => c.owner == mb);
                if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
            }
            foreach (var child in go.transform.children.ToArray()) Sleep(child.gameObject);
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool enabled)
        {
            if (enabled) Wake(mb);
            else if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.transform._parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is MonoBehaviour mb)
            {
                Stop(c => c.owner == mb);
                if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
                if (mb.awoken) Message(mb, "OnDestroy");
                mb.go.components.Remove(mb);
            }
            obj.destroyed = true;
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        /// <summary>Runs a coroutine up to its next yield and records what it waits for.</summary>
        internal static void Resume(Coroutine c)
        {
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Report(e); more = false; }
                if (c.done) return;
                if (!more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    foreach (var w in c.waiters.ToArray()) { w.waitOn = null; if (!w.done) Resume(w); }
                    return;
                }
                var current = c.routine.Current;
                if (current is Coroutine inner)
                {
                    if (inner.done) continue;
                    c.waitOn = inner;
                    inner.waiters.Add(c);
                    return;
                }
                c.waitKind = current as YieldInstruction;
                c.time = current is WaitForSeconds w2 ? time + w2.seconds - 1e-6 : 0;
                c.frame = current is WaitForEndOfFrame ? (_phase < EndOfFramePhase ? frameCount : frameCount + 1)
                                                         : (_phase < UpdatePhase ? frameCount : frameCount + 1);
                return;
            }
        }

        /// <summary>Unity's defaults for serialized fields: "", an empty array or an empty list where null.</summary>
        internal static void SetSerializedDefaults(Component c)
        {
            foreach (var f in Fields(c.GetType()))
            {
                if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.GetValue(c) != null) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            _loading++;
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            _loading--;
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = t;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)c.CloneRaw();
                copy.go = go;
                if (copy is MonoBehaviour mb) { mb.awoken = mb.started = mb.onEnabled = false; }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform._parent = t;
                t.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>Points a copied component's references into the copied hierarchy; arrays and lists are copied.</summary>
        internal static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            foreach (var f in Fields(copy.GetType()).Where(f => !f.IsStatic && !f.IsLiteral))
            {
                var value = f.GetValue(copy);
                if (value is Array array)
                {
                    var copied = (Array)array.Clone();
                    for (int i = 0; i < copied.Length; i++) copied.SetValue(Map(copied.GetValue(i)), i);
                    f.SetValue(copy, copied);
                }
                else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copied = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var item in list) copied.Add(Map(item));
                    f.SetValue(copy, copied);
                }
                else f.SetValue(copy, Map(value));
            }
        }
    }
}

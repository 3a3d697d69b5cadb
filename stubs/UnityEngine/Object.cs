// Stand-in for Unity's object model: Object (with Unity's null for destroyed objects), GameObject,
// Component, Behaviour and MonoBehaviour with its coroutines. The messages and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on top of Engine's shared lists. A destroyed object compares
    /// equal to null and tests false, and a GameObject keeps its components in a list with the
    /// Transform first. Instantiate copies a whole hierarchy and points references at the copies,
    /// while activation, enabling and coroutines are handed to Engine.
    /// </summary>
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the whole hierarchy under the original; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // A null original throws NullReferenceException here, where Unity throws
            // ArgumentException.
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Engine.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                Engine.Remap(copy, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            Engine.Wake(clone);
            return (T)map[original];
        }

        internal Object CloneRaw() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad, asset;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Engine.objects.Add(this);
            foreach (var type in components)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !destroyed && !asset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
            else if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Engine.SetSerializedDefaults(c);
            if (c is UI.Graphic && !(transform is RectTransform)) transform.ToRect();
            components.Add(c);
            if (c is UI.Graphic && GetComponent<CanvasRenderer>() == null) AddComponent<CanvasRenderer>();
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);

        void Send(string methodName, bool hasValue, object value)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var method = FindMethod(c.GetType(), methodName, hasValue);
                if (method == null) continue;
                received = true;
                var ps = method.GetParameters();
                var args = ps.Length == 0 ? null : new[] { hasValue ? value : ps[0].DefaultValue };
                Engine.Call(c, method, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>A method of that name, public or private, taking the value (or nothing, or an optional parameter).</summary>
        public static MethodInfo FindMethod(Type type, string name, bool hasValue)
        {
            var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToList();
            return methods.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && (hasValue || m.GetParameters()[0].IsOptional))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) Engine.SetEnabledState(mb, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the body at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }

        /// <summary>Only the same enumerator instance stops a coroutine; a new one stops nothing.</summary>
        public void StopCoroutine(IEnumerator routine) => Engine.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.Stop(c => c == routine);
        public void StopAllCoroutines() => Engine.Stop(c => c.owner == this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal YieldInstruction waitKind;
        internal int frame;
        internal double time;
        internal Coroutine waitOn;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

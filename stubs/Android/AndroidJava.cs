// Stand-in for Unity's bridge to the phone's Java side: calls go, by Java class name, to the small C#
// stand-ins of the Java classes in this folder.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object instance;
        internal readonly Type type;

        internal AndroidJavaObject(object instance, Type type) { this.instance = instance; this.type = type; }

        public void Call(string methodName, params object[] args) => Invoke(instance, methodName, args);

        protected object Invoke(object target, string methodName, object[] args)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var method = type.GetMethods(flags).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(target, args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray());
        }

        protected static T Wrap<T>(object value) =>
            typeof(T) == typeof(AndroidJavaObject) && value != null ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, typeof(AndroidJavaClass).Assembly.GetType(className, true)) { }

        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName) =>
            Wrap<T>(type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null));
    }
}

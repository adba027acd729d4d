// Stand-in for Unity's bridge to Java on Android: AndroidJavaClass and AndroidJavaObject reach the
// phone's stand-ins (stubs/Android) by Java class name, and each call is printed. A class or method the
// phone side lacks fails as it would in Java.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal readonly object target;
        internal readonly Type type;
        readonly string className;

        internal AndroidJavaObject(object target, Type type, string className)
        {
            this.target = target;
            this.type = type;
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args, BindingFlags.Instance);

        protected object Invoke(string methodName, object[] args, BindingFlags kind)
        {
            Engine.Print($"android: {className}.{methodName}({string.Join(", ", args)})");
            // Unity matches a Java method by name and argument signature; here the lookup goes by
            // name alone.
            var method = type.GetMethod(methodName, kind | BindingFlags.Public);
            if (method == null) throw new AndroidJavaException($"java.lang.NoSuchMethodError: no method with name='{methodName}' in class {className}");
            try { return method.Invoke(target, args.Select(a => a is AndroidJavaClass c ? c.type : a is AndroidJavaObject o ? o.target : a).ToArray()); }
            catch (TargetInvocationException e) { throw e.GetBaseException(); }
        }

        /// <summary>
        /// Unity gives null for a null Java object; here a null value asked for as
        /// AndroidJavaObject throws.
        /// </summary>
        protected static T Wrap<T>(object value) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType(), Android.Java.NameOf(value.GetType())) : (T)value;

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Android.Java.Find(className), className) { }

        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args, BindingFlags.Static);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args, BindingFlags.Static));

        public T GetStatic<T>(string fieldName)
        {
            var field = type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public);
            if (field == null) throw new AndroidJavaException($"java.lang.NoSuchFieldError: no static field with name='{fieldName}' in class {this}");
            return Wrap<T>(field.GetValue(null));
        }
    }
}

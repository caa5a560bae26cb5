// Stand-in for the device (UnityEngine.AndroidJavaObject/Class/Proxy). A Java call answers what a test
// has set for that class and method; otherwise a result of type AndroidJavaObject is a new stand-in
// object and any other result is the type's default. Every call is recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Answers set by a test, by "class.method" (or "class.field", or the end of either
        /// from a '.' on, such as "Util.getVersionName"), given the call's arguments.</summary>
        public static readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
        /// <summary>Every call made, as "class.method(arg, ...)".</summary>
        public static readonly List<string> calls = new List<string>();
        /// <summary>Every object made, so a test can play the device calling back a proxy it was given.</summary>
        public static readonly List<AndroidJavaObject> created = new List<AndroidJavaObject>();

        public readonly string className;
        public readonly object[] constructorArgs;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; constructorArgs = args ?? new object[0]; created.Add(this); Record("<init>", constructorArgs); }

        /// <summary>Sets the answer of a Java method for every later call.</summary>
        public static void Answer(string classAndMethod, object value) { answers[classAndMethod] = a => value; }

        protected object Invoke(string method, object[] args, Type result)
        {
            args = args ?? new object[0];
            Record(method, args);
            string called = className + "." + method;
            var answer = answers.FirstOrDefault(a => called == a.Key || called.EndsWith("." + a.Key)).Value;
            if (answer != null) return answer(args);
            if (result == typeof(AndroidJavaObject)) return new AndroidJavaObject(className + "." + method);
            return result != null && result.IsValueType ? Activator.CreateInstance(result) : null;
        }
        void Record(string method, object[] args) { calls.Add(className + "." + method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")"); }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args, null); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args, typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, null); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args, typeof(T)); }
        public T Get<T>(string fieldName) { return (T)Invoke(fieldName, null, typeof(T)); }
        public T GetStatic<T>(string fieldName) { return (T)Invoke(fieldName, null, typeof(T)); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object that Java calls back: the device calls Invoke, which runs the method of that name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (args ?? new object[0]).Length);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }

}

// Part of the plain stand-in of the Unity engine, written from the game's callers: Java calls handed to .NET stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A Java object: calls go by method name to the .NET object standing in for it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal object target;
        internal Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        internal static object Invoke(Type type, object target, string method, object[] args)
        {
            if (type == null) return null;
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = type.GetMethods(flags).First(mi => mi.Name == method && Fits(mi.GetParameters(), args));
            return m.Invoke(target, args);
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            return ps.Length == args.Length && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(b => b);
        }

        internal static T As<T>(object result)
        {
            if (result == null) return default;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(result, result.GetType());
            return result is T t ? t : (T)Convert.ChangeType(result, typeof(T));
        }

        public void Call(string methodName, params object[] args) { Invoke(type, target, methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(type, target, methodName, args)); }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

        /// <summary>Host side: the .NET type whose public static methods stand in for the Java class.</summary>
        public static void Register(string javaClassName, Type dotnetType) { classes[javaClassName] = dotnetType; }

        public AndroidJavaClass(string className) : base(null, classes.GetValueOrDefault(className))
        {
        }

        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(type, null, methodName, args)); }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>Queued; the next Engine.Frame hands it to the named active GameObject's components.</summary>
        public static void UnitySendMessage(string gameObject, string method, string arg) { UnityEngine.Engine.Queue(gameObject, method, arg); }
    }
}

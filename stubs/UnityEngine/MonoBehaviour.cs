// Part of the plain stand-in of the Unity engine, written from the game's callers: messages, coroutines, invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>The most derived method of that name (private ones of base classes too) taking no argument or one of type arg.</summary>
        internal static MethodInfo Find(Type type, string name, Type arg)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, arg), out MethodInfo m)) return m;
                Type[] types = arg == null ? Type.EmptyTypes : new[] { arg };
                for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                return methods[(type, name, arg)] = m;
            }
        }

        internal void Send(string message, params object[] args)
        {
            MethodInfo m = Find(GetType(), message, args.Length == 0 ? null : args[0].GetType());
            if (m != null) Engine.Call(() => m.Invoke(this, args));
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabledSelf && !destroyed && gameObject.activeInHierarchy) Send("OnEnable");
        }

        internal override void Kill()
        {
            if (awoken && isActiveAndEnabled) Send("OnDisable");
            if (awoken) Send("OnDestroy");
            destroyed = true;
            Engine.behaviours.Remove(this);
            StopAllCoroutines();
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        /// <summary>
        /// Starts even when the GameObject is inactive, whereas Unity refuses with an error for an
        /// inactive GameObject.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this) c.done = true;
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        }

        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;

        internal bool Ready()
        {
            if (Engine.frameCount < resumeFrame) return false;
            switch (waitFor)
            {
                case WaitUntil w: return w.predicate();
                case WWW www: return www.isDone;
                case Coroutine c: return c.done;
                default: return Engine.now >= resumeTime - 1e-6;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                bool more = false;
                if (!Engine.Call(() => more = stack.Peek().MoveNext()))
                {
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = y;
                resumeFrame = Engine.frameCount + 1;
                resumeTime = y is WaitForSeconds s ? Engine.now + s.seconds : 0;
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}

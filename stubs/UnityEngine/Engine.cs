// Part of the plain stand-in of the Unity engine, written from the game's callers: the host that runs frames and feeds input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Host side of the stand-in: the start and the tests run frames and deliver clicks, keys and plug-in messages.</summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Queue<(string, string, string)> messages = new Queue<(string, string, string)>();
        internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static double now;
        internal static int frameCount;

        public static float time { get { return (float)now; } }
        public static bool quitRequested { get; internal set; }
        public static event Action<string> Logged;

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            lock (messages) messages.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            Application.openedURLs.Clear();
            now = 0;
            frameCount = 0;
            quitRequested = false;
        }

        /// <summary>
        /// Time advances by the deltaTime given, 0.02 seconds by default, not by real elapsed time
        /// as in Unity; only RunUntil passes wall-clock steps.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frameCount++;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            while (true)
            {
                (string, string, string) m;
                lock (messages)
                {
                    if (messages.Count == 0) break;
                    m = messages.Dequeue();
                }
                Deliver(m.Item1, m.Item2, m.Item3);
            }
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            // FixedUpdate and OnGUI run exactly once per frame here. Unity runs FixedUpdate zero
            // or more times on its own fixed step, and OnGUI once per GUI event.
            Each("FixedUpdate");
            Each("Update");
            Each("OnGUI");
            now += deltaTime;
            foreach (Invocation i in invokes.ToList())
            {
                while (invokes.Contains(i) && i.due <= now + 1e-6)
                {
                    if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                    MethodInfo m = MonoBehaviour.Find(i.owner.GetType(), i.method, null);
                    if (m != null) Call(() => m.Invoke(i.owner, null));
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                Object.DestroyImmediate(o);
            }
            keysDown.Clear();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) b.Send(message);
            }
        }

        public static void Advance(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end) Frame();
        }

        public static bool RunUntil(Func<bool> condition, float realSeconds = 5f)
        {
            var watch = Stopwatch.StartNew();
            double last = 0;
            while (!condition() && watch.Elapsed.TotalSeconds < realSeconds)
            {
                Thread.Sleep(5);
                double t = watch.Elapsed.TotalSeconds;
                Frame((float)(t - last));
                last = t;
            }
            return condition();
        }

        public static bool Click(string gameObjectName)
        {
            Button button = Find(gameObjectName)?.GetComponent<Button>();
            if (button == null || !button.enabled) return false;
            button.onClick.Invoke();
            return true;
        }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static GameObject Find(string name) { return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public static List<T> FindAll<T>() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList(); }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour, as when the app goes to or comes back from the background.</summary>
        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.destroyed) b.Send(message, args);
            }
        }

        internal static void Queue(string gameObject, string method, string arg)
        {
            lock (messages) messages.Enqueue((gameObject, method, arg));
        }

        static void Deliver(string name, string method, string arg)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                Debug.LogWarning("UnitySendMessage: object " + name + " not found");
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                MethodInfo m = MonoBehaviour.Find(c.GetType(), method, typeof(string));
                if (m != null) Call(() => m.Invoke(c, new object[] { arg }));
            }
        }

        /// <summary>Runs game code as the engine does: an exception is logged, and the frame goes on.</summary>
        internal static bool Call(Action a)
        {
            try
            {
                a();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError((e is TargetInvocationException t ? t.InnerException : e).ToString());
                return false;
            }
        }

        internal static void Log(string line)
        {
            Console.WriteLine(line);
            Logged?.Invoke(line);
        }
    }
}

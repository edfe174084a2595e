// Part of the plain stand-in of the Unity engine, written from the game's callers: objects, game objects, components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is Component c)
            {
                GameObject copy = (GameObject)Instantiate(c.gameObject);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            GameObject source = (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Clone(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Behaviour).ToList())
            {
                var (from, to) = ((Behaviour)pair.Key, (Behaviour)pair.Value);
                to.enabledSelf = from.enabledSelf;
                foreach (FieldInfo f in Fields(from.GetType()).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            GameObject.Enter(root);
            return root;
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, false);
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        /// <summary>The serialized fields: public or [SerializeField], base classes included.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Events.UnityEvent e)
            {
                var copy = (Events.UnityEvent)Activator.CreateInstance(v.GetType());
                copy.target = (GameObject)Remap(e.target, map);
                copy.method = e.method;
                return copy;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return v;
        }

        public static void Destroy(Object o)
        {
            if (o) Engine.toDestroy.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            // A Transform is left alone here without any message; Unity also refuses to destroy a
            // Transform, but it logs an error saying to destroy the game object instead.
            if (!o || o is Transform) return;
            if (o is GameObject go)
            {
                go.Kill();
            }
            else if (o is Component c)
            {
                c.Kill();
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object { return Engine.FindAll<T>().FirstOrDefault(); }

        /// <summary>
        /// Empty in this stub, so the object is not moved anywhere; Unity moves it to a separate
        /// scene so that loading another scene does not destroy it.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy { get { return inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect, bool scene)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            if (scene)
            {
                inScene = true;
                Engine.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && inScene)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) mb.Wake();
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public void SetActive(bool value)
        {
            Change(this, () => activeSelf = value);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
            }
        }

        /// <summary>Makes a change, then sends Awake/OnEnable/OnDisable to objects whose activeInHierarchy it flipped.</summary>
        internal static void Change(GameObject root, Action change)
        {
            var before = root.Tree().Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before)
            {
                if (g.destroyed || was == g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (was)
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabledSelf) mb.Send("OnDisable");
                    }
                    else
                    {
                        mb.Wake();
                    }
                }
            }
        }

        internal static void Enter(GameObject root)
        {
            Change(root, () =>
            {
                foreach (GameObject g in root.Tree())
                {
                    g.inScene = true;
                    Engine.objects.Add(g);
                    Engine.behaviours.AddRange(g.components.OfType<MonoBehaviour>());
                }
            });
        }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Kill();
            }
            foreach (Component c in components.ToList())
            {
                c.Kill();
            }
            transform.parent?.children.Remove(transform);
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (value == enabledSelf) return;
                enabledSelf = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken) mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabledSelf && gameObject.activeInHierarchy; } }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// worldPositionStays is ignored because this stub keeps no positions; in Unity it decides
        /// whether the world or the local position is kept across the reparenting.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            GameObject.Change(gameObject, () =>
            {
                parent?.children.Remove(this);
                parent = p;
                p?.children.Add(this);
            });
        }

        /// <summary>Child by name; "A/B" goes down the path.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }
    }

    /// <summary>
    /// Carries nothing beyond Transform here, unlike Unity's RectTransform with its anchors, pivot
    /// and size.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}

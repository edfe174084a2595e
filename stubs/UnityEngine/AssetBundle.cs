// Part of the plain stand-in of the Unity engine, written from the game's callers: asset bundles as JSON views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A bundle file is JSON: { "assets": { "name": NODE } }, NODE = { "name", "active", "components": { "Type": { "field": value } },
    /// "children": [NODE] }. A string value of a GameObject/Transform/Component field is a path from the asset root ("" = root).
    /// </summary>
    public class AssetBundle : Object
    {
        JsonElement assets;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path), assets = JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("assets") };
        }

        /// <summary>
        /// Each call builds a fresh GameObject tree from the JSON node, so two loads of one name
        /// give two separate trees. Unity's LoadAsset instead returns the bundle's single asset of
        /// that name.
        /// </summary>
        public Object LoadAsset(string name)
        {
            if (!assets.TryGetProperty(name, out JsonElement node)) return null;
            var binds = new List<Action>();
            GameObject root = Build(node, binds, null);
            root.name = node.TryGetProperty("name", out _) ? root.name : name;
            binds.ForEach(b => b());
            return root;
        }

        /// <summary>
        /// Empty here, so nothing is released and objects already built from the bundle stay. In
        /// Unity, Unload frees the bundle, and with true it also destroys the objects loaded from
        /// it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }

        GameObject Build(JsonElement node, List<Action> binds, GameObject root)
        {
            node.TryGetProperty("components", out JsonElement comps);
            bool hasComps = comps.ValueKind == JsonValueKind.Object;
            var go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : "", hasComps && comps.TryGetProperty("RectTransform", out _), false);
            root = root ?? go;
            go.activeSelf = !node.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
            if (hasComps)
            {
                foreach (JsonProperty p in comps.EnumerateObject())
                {
                    Type t = TypeOf(p.Name);
                    if (typeof(Transform).IsAssignableFrom(t)) continue;
                    Component c = go.AddComponent(t);
                    foreach (JsonProperty f in p.Value.EnumerateObject())
                    {
                        FieldInfo field = Object.Fields(t).First(fi => fi.Name == f.Name);
                        JsonElement v = f.Value;
                        GameObject r = root;
                        binds.Add(() => field.SetValue(c, Value(v, field.FieldType, r)));
                    }
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, binds, root).transform.SetParent(go.transform);
                }
            }
            return go;
        }

        static Type TypeOf(string simpleName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).First(t => t.Name == simpleName && typeof(Component).IsAssignableFrom(t));
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        static object Value(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (item != null && v.ValueKind == JsonValueKind.Array)
            {
                IList list = type.IsArray ? Array.CreateInstance(item, v.GetArrayLength()) : (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray())
                {
                    if (type.IsArray) list[i++] = Value(e, item, root); else list.Add(Value(e, item, root));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type) && v.ValueKind == JsonValueKind.String)
            {
                string path = v.GetString();
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    Transform t = path == "" ? root.transform : root.transform.FindChild(path);
                    return type == typeof(GameObject) ? t.gameObject : t.gameObject.GetComponent(type);
                }
                var o = (Object)Activator.CreateInstance(type);
                o.name = path;
                return o;
            }
            if (type.IsEnum && v.ValueKind == JsonValueKind.String) return Enum.Parse(type, v.GetString());
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(type);
                foreach (JsonProperty f in v.EnumerateObject())
                {
                    FieldInfo field = type.GetField(f.Name);
                    field.SetValue(o, Value(f.Value, field.FieldType, root));
                }
                return o;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }
    }
}

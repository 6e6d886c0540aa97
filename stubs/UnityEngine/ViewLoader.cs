// Engine stand-in: reads a view (`<path>.prefab.json`) into a prefab asset: a GameObject tree that is not in the
// scene until it is instantiated. A field that holds an object names it by its path from the view's root; one that
// holds art names it, or gives its name and values (a clip's length and events, a controller's clips).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, GameObject> s_cache = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            if (s_cache.TryGetValue(file, out GameObject cached))
            {
                return cached;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                List<Action> links = new List<Action>();
                GameObject root = Build(doc.RootElement, null, null, false, links);
                foreach (Action link in links)
                {
                    link();
                }
                s_cache[file] = root;
                return root;
            }
        }

        private static GameObject Build(JsonElement node, Transform parent, GameObject root, bool rect, List<Action> links)
        {
            rect |= node.TryGetProperty("rect", out JsonElement r) && r.GetBoolean();
            GameObject go = GameObject.CreateAsset(node.GetProperty("name").GetString(), rect);
            root = root ?? go;
            if (parent != null)
            {
                go.transform.SetParentSilently(parent);
            }
            if (node.TryGetProperty("active", out JsonElement active))
            {
                go.m_activeSelf = active.GetBoolean();
            }
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Component comp = (Component)Activator.CreateInstance(FindType(c.GetProperty("type").GetString()), true);
                    comp.m_gameObject = go;
                    go.m_components.Add(comp);
                    GameObject owner = root;
                    JsonElement spec = c.Clone();
                    links.Add(() => Bind(comp, spec, owner));
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, go.transform, root, rect, links);
                }
            }
            return go;
        }

        private static void Bind(Component comp, JsonElement spec, GameObject root)
        {
            foreach (JsonProperty p in spec.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                if (p.Name == "fields")
                {
                    foreach (JsonProperty f in p.Value.EnumerateObject())
                    {
                        SetMember(comp, f.Name, f.Value, root);
                    }
                }
                else
                {
                    UnityEvent evt = (UnityEvent)comp.GetType().GetProperty(p.Name).GetValue(comp);
                    foreach (JsonElement call in p.Value.EnumerateArray())
                    {
                        string[] parts = call.GetString().Split(':');
                        string typeAndMethod = parts[1];
                        int dot = typeAndMethod.LastIndexOf('.');
                        GameObject target = Find(root, parts[0]);
                        Component targetComp = target.GetComponent(FindType(typeAndMethod.Substring(0, dot)));
                        evt.AddPersistent(targetComp, typeAndMethod.Substring(dot + 1));
                    }
                }
            }
        }

        private static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        private static object Convert(JsonElement value, Type type, GameObject root)
        {
            if (typeof(Asset).IsAssignableFrom(type))
            {
                Object placeholder = (Object)Activator.CreateInstance(type, true);
                bool declared = value.ValueKind == JsonValueKind.Object;
                placeholder.name = declared ? value.GetProperty("name").GetString() : value.GetString();
                foreach (JsonProperty f in declared ? value.EnumerateObject().Where(p => p.Name != "name") : Enumerable.Empty<JsonProperty>())
                {
                    SetMember(placeholder, f.Name, f.Value, root);
                }
                return placeholder;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go = Find(root, value.GetString());
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = value.EnumerateArray().Select(v => Convert(v, element, root)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                items.ForEach(i => list.Add(i));
                return list;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.GetString());
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] v = value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                return type == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v[2]);
            }
            if (value.ValueKind == JsonValueKind.Object)
            {
                object obj = Activator.CreateInstance(type, true);
                foreach (JsonProperty f in value.EnumerateObject())
                {
                    SetMember(obj, f.Name, f.Value, root);
                }
                return obj;
            }
            return JsonSerializer.Deserialize(value.GetRawText(), type);
        }

        private static GameObject Find(GameObject root, string path)
        {
            if (path == ".")
            {
                return root;
            }
            Transform t = root.transform.Find(path);
            if (t == null)
            {
                throw new InvalidDataException("View " + root.name + " has no object " + path);
            }
            return t.gameObject;
        }

        internal static Type FindType(string name)
        {
            if (!s_types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                if (type == null)
                {
                    throw new TypeLoadException("No component type " + name);
                }
                s_types[name] = type;
            }
            return type;
        }
    }
}

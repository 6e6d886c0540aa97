// Engine stand-in: Instantiate's deep copy of a GameObject tree. Serialized fields (the public ones, and all of
// the stand-in's own components' fields) are copied; references to objects inside the tree point at the copies; Awake and OnEnable run once the whole copy is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Clone(GameObject source, Transform parent = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            Engine.Awaken(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            Transform t = go.transform;
            map[source.transform] = t;
            if (parent != null)
            {
                t.SetParentSilently(parent);
            }
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.m_components.Skip(1))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).m_enabled = b.m_enabled;
                }
                go.m_components.Add(nc);
                Engine.Track(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_children)
            {
                CopyTree(child.gameObject, t, map);
            }
            return go;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            // Only public fields of the game's own types pass this test; Unity also copies private
            // fields marked SerializeField, which this stub leaves at whatever the new component's
            // constructor and initializers give.
            return f.IsPublic && !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsSerialized(f) || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && !f.IsStatic && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null stays null in the copy, while Unity's serializer gives a field of a
            // serializable custom class a new instance in the copy rather than null.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsValueType || type.IsSerializable || (type.Namespace != null && type.Namespace.StartsWith("UnityEngine")))
            {
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        // Every instance field, private ones too, is copied here, whereas Unity
                        // copies only the public and SerializeField fields of a serializable
                        // class.
                        if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            f.SetValue(copy, CopyValue(f.GetValue(value), map));
                        }
                    }
                }
                return copy;
            }
            return value;
        }
    }
}

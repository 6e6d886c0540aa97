// Engine stand-in: Resources loads from the Resources/ folder beside the program: text files as TextAsset,
// `<path>.prefab.json` views as GameObject; art it has no file for is a blank placeholder of that name (a texture
// when the load names no type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] s_textExtensions = { ".xml", ".bytes" };

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in s_textExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab.json"))
            {
                return ViewLoader.Load(file + ".prefab.json");
            }
            Type artType = type == typeof(Object) ? typeof(Texture2D) : type;
            if (typeof(Asset).IsAssignableFrom(artType) && !artType.IsAbstract && artType != typeof(TextAsset))
            {
                Object placeholder = (Object)Activator.CreateInstance(artType, true);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static void UnloadUnusedAssets()
        {
        }

        /// <summary>Placeholders hold nothing to unload.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    /// <summary>Art and data assets: blank placeholders unless a file stands for them.</summary>
    public abstract class Asset : Object
    {
    }

    public class TextAsset : Asset
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }
    }

    /// <summary>A blank texture has no size.</summary>
    public class Texture : Asset
    {
        public int width { get; }

        public int height { get; }
    }

    public class Texture2D : Texture
    {
        private byte[] m_data = new byte[0];

        public bool LoadImage(byte[] data)
        {
            m_data = data ?? new byte[0];
            return true;
        }

        /// <summary>Nothing is drawn: the texture gives back the bytes it was loaded from.</summary>
        public byte[] EncodeToPNG()
        {
            return m_data;
        }
    }
}

// Engine stand-in: WWW reads file:// addresses; any other address answers an error, as an unreachable server would.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Asset
    {
        /// <summary>
        /// Always gives null in this stub, while Unity returns the named asset when the bundle
        /// holds it.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Caching
    {
        /// <summary>Nothing is ever cached here.</summary>
        public static bool IsVersionCached(string url, int version)
        {
            return false;
        }
    }

    public class WWW : IDisposable
    {
        private readonly byte[] m_bytes = new byte[0];

        public WWW(string url)
        {
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path))
                {
                    m_bytes = File.ReadAllBytes(path);
                }
                else
                {
                    error = "Couldn't open file " + path;
                }
            }
            else
            {
                error = "Cannot connect to destination host";
            }
        }

        public string error { get; }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(m_bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D();
                t.LoadImage(m_bytes);
                return t;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is stored, unlike Unity, which caches the download
        /// under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        /// <summary>No bundle format is read here: a fetched bundle holds no assets.</summary>
        public AssetBundle assetBundle
        {
            get { return error == null ? new AssetBundle() : null; }
        }

        public void Dispose()
        {
        }
    }
}

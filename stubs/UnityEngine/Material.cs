// Engine stand-in: Material, a blank placeholder that keeps its name and the properties the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Asset
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public int renderQueue = -1;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }

        public Texture mainTexture
        {
            get { return m_textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
            set { m_textures["_MainTex"] = value; }
        }

        public void SetColor(string name, Color color)
        {
            m_colors[name] = color;
        }

        public void SetTexture(string name, Texture texture)
        {
            m_textures[name] = texture;
        }
    }
}

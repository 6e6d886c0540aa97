// Engine stand-in: renderers keep the materials and sprite the code sets; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];

        /// <summary>As in Unity, a copy: a change shows only once the array is set back.</summary>
        public Material[] materials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}

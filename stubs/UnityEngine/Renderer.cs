// Engine stand-in: renderers keep the materials, sprite and settings the code sets; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];

        public bool enabled = true;
        public int sortingOrder;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        /// <summary>As in Unity, a copy: a change shows only once the array is set back.</summary>
        public Material[] materials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[1];
                }
                m_materials[0] = value;
            }
        }

        /// <summary>The first material; a material keeps nothing that is drawn, so the renderer needs no copy of its own.</summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        /// <summary>The renderer holds no skinned mesh, so nothing is baked into the mesh.</summary>
        public void BakeMesh(Mesh mesh)
        {
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    /// <summary>No line is drawn, so its width and points are not kept.</summary>
    public class LineRenderer : Renderer
    {
        public void SetWidth(float start, float end)
        {
        }

        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>The code only sets it: the mesh becomes the filter's mesh.</summary>
        public Mesh mesh
        {
            set { sharedMesh = value; }
        }
    }
}

// Engine stand-in: renderers keep the materials, sprite and settings the code sets; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];

        [System.NonSerialized]
        private bool m_ownsMaterial;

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
            set { materials = value; }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                m_ownsMaterial = false;
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[1];
                }
                m_materials[0] = value;
            }
        }

        /// <summary>As in Unity, the first material, made this renderer's own copy on first use.</summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared != null && !m_ownsMaterial)
                {
                    shared = new Material(shared);
                    sharedMaterial = shared;
                    m_ownsMaterial = true;
                }
                return shared;
            }
            set
            {
                sharedMaterial = value;
                m_ownsMaterial = true;
            }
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
        public Mesh sharedMesh;

        /// <summary>No bones move, so the baked mesh is the shared mesh as it stands.</summary>
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh != null)
            {
                mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
                mesh.triangles = (int[])sharedMesh.triangles.Clone();
                mesh.uv = (Vector2[])sharedMesh.uv.Clone();
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[2];

        public float startWidth = 1f;
        public float endWidth = 1f;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        [System.NonSerialized]
        private bool m_ownsMesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_ownsMesh = false;
            }
        }

        /// <summary>As in Unity, the filter's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !m_ownsMesh)
                {
                    m_Mesh = m_Mesh.Copy();
                    m_ownsMesh = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_ownsMesh = true;
            }
        }
    }
}

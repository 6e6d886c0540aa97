// Engine stand-in: colliders and bodies keep what the code sets; no physics is simulated, so nothing touches
// them and no trigger or collision message is sent. A CharacterController moves by what it is told; only the
// ground under it stops it (it rests on the top surface of the solid colliders below its foot, and climbs no
// higher than stepOffset).

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world box around the collider; a shape-less one is a point at its object.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBox(transform, center, size); }
        }

        /// <summary>The axis-aligned world box around a local box's eight corners.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 p = t.TransformPoint(corner);
                min = i == 0 ? p : Vector3.Min(min, p);
                max = i == 0 ? p : Vector3.Max(max, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertices.Length == 0)
                {
                    return base.bounds;
                }
                Vector3 min = sharedMesh.vertices[0];
                Vector3 max = min;
                foreach (Vector3 v in sharedMesh.vertices)
                {
                    min = Vector3.Min(min, v);
                    max = Vector3.Max(max, v);
                }
                return BoxCollider.WorldBox(transform, (min + max) * 0.5f, max - min);
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;
        public float skinWidth = 0.08f;

        private bool m_isGrounded;

        public bool isGrounded
        {
            get { return m_isGrounded; }
        }

        /// <summary>The box around the capsule.</summary>
        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, new Vector3(radius * 2f, height, radius * 2f)); }
        }

        /// <summary>
        /// Moves by motion; a foot that would end below the top of the ground under it, or within skinWidth above
        /// it, ends on it and is grounded. Ground higher than stepOffset above the foot is not climbed onto.
        /// </summary>
        public void Move(Vector3 motion)
        {
            float foot = center.y - height * 0.5f;
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            float top;
            m_isGrounded = GroundTop(to, Mathf.Max(from.y, to.y) + foot + stepOffset, out top) && to.y + foot <= top + skinWidth;
            if (m_isGrounded && to.y + foot < top)
            {
                to.y = top - foot;
            }
            transform.position = to;
        }

        private bool IsOwn(Collider c)
        {
            return c == this || c.transform.IsChildOf(transform);
        }

        /// <summary>The highest top of a solid collider under the point that is not above limit.</summary>
        private bool GroundTop(Vector3 point, float limit, out float top)
        {
            bool found = false;
            top = float.MinValue;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.isTrigger || IsOwn(c))
                {
                    continue;
                }
                Bounds b = c.bounds;
                if (point.x < b.min.x || point.x > b.max.x || point.z < b.min.z || point.z > b.max.z)
                {
                    continue;
                }
                MeshCollider mesh = c as MeshCollider;
                if (mesh != null && mesh.sharedMesh != null)
                {
                    MeshTops(mesh, point, limit, ref top, ref found);
                }
                else if (b.max.y <= limit && b.max.y > top)
                {
                    top = b.max.y;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Where the vertical line through the point crosses the mesh's triangles.</summary>
        private static void MeshTops(MeshCollider mesh, Vector3 point, float limit, ref float top, ref bool found)
        {
            Vector3[] v = mesh.sharedMesh.vertices;
            int[] t = mesh.sharedMesh.triangles;
            Vector3[] w = new Vector3[v.Length];
            for (int i = 0; i < v.Length; i++)
            {
                w[i] = mesh.transform.TransformPoint(v[i]);
            }
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 a = w[t[i]];
                Vector3 b = w[t[i + 1]];
                Vector3 c = w[t[i + 2]];
                float d = (b.z - c.z) * (a.x - c.x) + (c.x - b.x) * (a.z - c.z);
                if (Mathf.Abs(d) < 1e-6f)
                {
                    continue;
                }
                float la = ((b.z - c.z) * (point.x - c.x) + (c.x - b.x) * (point.z - c.z)) / d;
                float lb = ((c.z - a.z) * (point.x - c.x) + (a.x - c.x) * (point.z - c.z)) / d;
                float lc = 1f - la - lb;
                if (la < -1e-4f || lb < -1e-4f || lc < -1e-4f)
                {
                    continue;
                }
                float y = la * a.y + lb * b.y + lc * c.y;
                if (y <= limit && y > top)
                {
                    top = y;
                    found = true;
                }
            }
        }
    }

    /// <summary>No force moves a body: the velocity is what the code sets.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(float x, float y, float z)
        {
        }
    }

    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
        }

        public Vector3 min
        {
            get { return m_Center - m_Extents; }
        }

        public Vector3 max
        {
            get { return m_Center + m_Extents; }
        }

        internal void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }
    }
}

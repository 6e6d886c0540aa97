// Engine stand-in: Physics, Ray and RaycastHit. No physics is simulated: no ray hits anything.

namespace UnityEngine
{
    /// <summary>
    /// Raycasts report no hit, and a Ray keeps only its normalised direction, dropping the origin
    /// that Unity's Ray keeps.
    /// </summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Direction = direction.normalized;
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }
}

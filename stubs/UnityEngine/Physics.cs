// Engine stand-in: Physics, Ray and RaycastHit. No physics is simulated: no ray hits anything; the physics step
// after FixedUpdate only sends the trigger messages of the controllers' moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static readonly List<KeyValuePair<Collider, Collider>> s_triggerEnters = new List<KeyValuePair<Collider, Collider>>();

        /// <summary>A trigger entered by a moving controller; both are told at the next physics step.</summary>
        internal static void QueueTriggerEnter(Collider trigger, Collider controller)
        {
            s_triggerEnters.Add(new KeyValuePair<Collider, Collider>(trigger, controller));
        }

        /// <summary>The physics step after FixedUpdate: the trigger messages of the moves since the last one.</summary>
        internal static void Step()
        {
            KeyValuePair<Collider, Collider>[] enters = s_triggerEnters.ToArray();
            s_triggerEnters.Clear();
            foreach (KeyValuePair<Collider, Collider> e in enters)
            {
                if (e.Key && e.Value)
                {
                    e.Key.gameObject.SendMessage("OnTriggerEnter", e.Value, SendMessageOptions.DontRequireReceiver);
                    e.Value.gameObject.SendMessage("OnTriggerEnter", e.Key, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static void Reset()
        {
            s_triggerEnters.Clear();
        }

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
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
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

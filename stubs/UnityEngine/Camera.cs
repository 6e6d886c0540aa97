// Engine stand-in: Camera. Nothing is drawn, but points map between world and screen through the camera's
// transform and perspective, as in Unity, on the stand-in's screen.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.AllGameObjects()
                    .Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        private float Aspect
        {
            // The aspect here always comes from the screen size, while Unity's Camera has a public
            // aspect that can be set.
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>Half the view's height at a depth along the camera's forward axis.</summary>
        private float HalfHeight(float depth)
        {
            return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        /// <summary>
        /// This is always a perspective projection over the whole screen, while Unity also handles
        /// orthographic cameras and a camera's viewport rect.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f)
            {
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            }
            float vx = local.x / (half * Aspect);
            float vy = local.y / half;
            return new Vector3((vx + 1f) * 0.5f * Screen.width, (vy + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            float vx = position.x / Screen.width * 2f - 1f;
            float vy = position.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(vx * half * Aspect, vy * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}

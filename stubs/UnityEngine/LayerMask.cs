// Engine stand-in: layer masks and layer names: Unity's built-in layers, and the project's own layers from 8 on as
// the start names them (Engine.SetUserLayers), as a project's settings do.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private static string[] s_user = new string[0];

        private int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Mask = intVal };
        }

        /// <summary>-1 for a name that is no layer.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int user = System.Array.IndexOf(s_user, layerName);
            return user >= 0 ? 8 + user : System.Array.IndexOf(s_builtIn, layerName);
        }

        internal static void SetUserLayers(string[] names)
        {
            s_user = names;
        }
    }
}

// Engine stand-in: layer names; only Unity's built-in layers exist.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>-1 for a name that is no layer.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_builtIn, layerName);
        }
    }
}

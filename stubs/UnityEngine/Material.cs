// Engine stand-in: Material, a blank placeholder that keeps its name.
namespace UnityEngine
{
    public class Material : Asset
    {
    }
}

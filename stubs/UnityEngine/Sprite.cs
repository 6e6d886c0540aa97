// Engine stand-in: Sprite, a blank placeholder that keeps its name.
namespace UnityEngine
{
    public class Sprite : Asset
    {
    }
}

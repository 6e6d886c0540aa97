// Engine stand-in: RectTransform, a Transform with the rect fields the UI code sets and reads.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}

// Engine stand-in: components that draw or animate; they keep what the code sets, nothing is drawn or played.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
    }
}

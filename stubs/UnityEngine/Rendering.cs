// Engine stand-in: components that draw or animate; they keep what the code sets, nothing is drawn or played.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, int> m_integers = new System.Collections.Generic.Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            m_integers[name] = value;
        }
    }
}

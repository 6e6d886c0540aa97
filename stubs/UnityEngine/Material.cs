// Engine stand-in: Material, a blank placeholder that keeps its name and render queue; the colours and textures
// the code sets are not kept, as nothing is drawn.
namespace UnityEngine
{
    public class Material : Asset
    {
        public int renderQueue = -1;

        public Texture mainTexture
        {
            set { }
        }

        public void SetColor(string name, Color color)
        {
        }

        public void SetTexture(string name, Texture texture)
        {
        }
    }
}

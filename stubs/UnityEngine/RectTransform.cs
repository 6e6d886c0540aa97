// Engine stand-in: RectTransform, a Transform with the rect fields the UI code sets and reads.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }

        public enum Axis
        {
            Horizontal,
            Vertical,
        }
    }
}

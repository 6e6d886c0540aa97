// Engine stand-in: RectTransform, a Transform with the rect fields the UI code sets and reads.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>With the anchors at the parent's centre, as the stand-in keeps them, the local position.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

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

// Engine stand-in: Canvas keeps its sorting; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}

// Engine stand-in: immediate-mode GUI, Rect, Profiler. Nothing is drawn, so no GUI button is ever pressed.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMax
        {
            get { return x + width; }
        }

        public float yMax
        {
            get { return y + height; }
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public static class Profiler
    {
        /// <summary>No native memory is held by the stand-in's objects.</summary>
        public static long GetRuntimeMemorySize(Object o)
        {
            return 0L;
        }
    }
}

namespace Howin
{
    /// <summary>
    /// Random whole numbers, the upper bound excluded.
    /// </summary>
    public class HowinRandom
    {
        public int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}

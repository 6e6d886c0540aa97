namespace Howin
{
    /// <summary>
    /// Random whole numbers, the upper bound excluded.
    /// </summary>
    public class HowinRandom
    {
        private static System.Random s_random = new System.Random();

        public int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }
    }
}

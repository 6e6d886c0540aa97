/// <summary>
/// Picks a bucket index by cumulative weights. Example with rates {10,30,60}: p 5 gives 0, p 25
/// gives 1, p 95 gives 2, and p 120 or empty rates give 0.
/// </summary>
public class GameUtil
{
    public static int GetIDByRateArray(int[] rates, int p)
    {
        if (rates.Length > 0)
        {
            int num = rates[0];
            if (p < num)
            {
                return 0;
            }
            for (int i = 1; i < rates.Length; i++)
            {
                if ((p >= num) && (p < (num + rates[i])))
                {
                    return i;
                }
                num += rates[i];
            }
        }
        return 0;
    }
}

/// <summary>
/// ToInt uses int.Parse, so null, malformed or overflowing text throws.
/// </summary>
public static class Extensions
{
    public static int ToInt(this string s)
    {
        return int.Parse(s);
    }
}

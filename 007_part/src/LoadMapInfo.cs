/// <summary>
/// How many copies of a road are built when a level loads.
/// </summary>
public class LoadMapInfo
{
    public int num;
}

/// <summary>
/// Data record linking an ID to a reward ID, reward count, goal and pay ID.
/// </summary>
public class RedPaperItem
{
    public int ID;
    public int rewardID;
    public int rewardNumber;
    public int goal;
    public int payID;
}

/// <summary>
/// Data record for one message: appearance way, head icon, ID, message text, name and time.
/// </summary>
public class SpeakItem
{
    public int appearWay;
    public string headIcon;
    public int ID;
    public string messeage;
    public string name;
    public float time;
}

/// <summary>
/// Records a failed challenge: the result number as targetPoint, plus the icon, unit, level type
/// and time limit copied from the level message.
/// </summary>
public class ChallengeFailedResultMessage
{
    public int targetPoint;
    public string spriteName;
    public string Unit;
    public int gameType;
    public int time;
	public ChallengeFailedResultMessage(ModelLevelMessage message,int resultNum)
	{
		this.targetPoint = resultNum;
		this.spriteName = message.iconSpriteName;
		this.Unit = message.Unit;
		this.gameType = message.levelType;
		this.time = message.getLimitTime();
	}
}

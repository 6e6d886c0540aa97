/// <summary>
/// Holds the per-level values used during play, copied once from a ModelLevelMessage at
/// construction; the star conditions get their own array.
/// </summary>
public class ModelLevelGameMessage
{
    public string iconSpriteName;
    public int[] starConditions;
    public int targetID;
    public string unit;
    public string gameRewardTweenIconSpriteName;
    public float minNumber;
    public int levelType;

    public ModelLevelGameMessage(ModelLevelMessage message)
    {
        // A new array of the same length, so later edits here never reach the source's array.
        starConditions = new int[message.getStarCondition().Length];
        System.Array.Copy(message.getStarCondition(), starConditions, starConditions.Length);
        iconSpriteName = message.iconSpriteName;
        targetID = message.levelTargetID;
        unit = message.Unit;
        gameRewardTweenIconSpriteName = message.gameTweenIconSprite;
        minNumber = message.minNumber;
        levelType = message.levelType;
    }
}

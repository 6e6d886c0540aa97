/*
 * Builds the data a level display shows from a ModelLevelMessage, the star count earned and the
 * player's VIP level, and keeps a reference to the source message.
 */
using System.Collections.Generic;

public class ModelLevelShowMessage
{
    public int id;
    public string[] starTargets;
    public int starNumber;
    public string target;
    public List<string> probablyRewardSpriteName;
    public List<Item>[] Star_Reward;
    public int levelTargetId;
    public List<Item> vipReward;
    public int physicalPoint;
    public ModelLevelMessage Full_Message;

    public ModelLevelShowMessage(ModelLevelMessage message, int starNum, int vipLevel)
    {
        id = message.levelID;
        starTargets = message.getTargetsDescription();
        starNumber = starNum;
        target = message.getTargetDescription(starNum);
        probablyRewardSpriteName = message.getLevelRewardSpriteNames();
        Star_Reward = message.getStarReward();
        levelTargetId = message.levelTargetID;
        // The reward list is looked up one level above the passed vipLevel; for example, vipLevel
        // 2 asks for level 3 rewards.
        vipReward = message.getVIPRewardByVIPLevel(vipLevel + 1);
        physicalPoint = message.physicalConsumption;
        Full_Message = message;
    }
}

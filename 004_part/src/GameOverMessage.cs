/*
 * Bundles a finished level's result for the end screen: star counts, VIP level, and the targets,
 * rewards and level message taken from the given message.
 */
using System.Collections.Generic;

public class GameOverMessage
{
    public int starNumber;
    public int vipLevel;
    public int bestStarNum;
    public string[] starTarget;
    public List<Item> rewardItems;
    public List<Item>[] Star_Reward;
    public List<Item> VIP_Reward;
    public string showLevelName;
    public ModelLevelMessage Full_Message;
	public GameOverMessage(ModelLevelMessage message,int starNum, int vipLevel,int bestStarNum)
	{
        // A VIP level of 0 becomes 1 before it is stored and used for lookup. VIP rewards are
        // fetched only when at least one star was earned.
        if (vipLevel == 0){
            vipLevel++;
        }
		this.starNumber = starNum;
		this.vipLevel = vipLevel;
        this.bestStarNum = bestStarNum;
        starTarget = message.getTargetsDescription();
		rewardItems = message.getLevelCompleteReward();
        Star_Reward = message.getStarReward();
        VIP_Reward = starNum > 0 ? message.getVIPRewardByVIPLevel(vipLevel) : new List<Item>();
        Full_Message = message;
        this.showLevelName = VIPManager.getMessage(-1).vipName;
	}
}

/*
 * Builds a compact level summary from a ModelLevelMessage, copying its id, icon, stamina cost and
 * gift items, choosing the goal text for the given star count and keeping the full message.
 */
using System.Collections.Generic;
using UnityEngine;


public class ModelLevelSimpleMessage
{
    public int id;
    public string iconSpriteName;
    public int starNumber;
    public string target;
    public int physicalConsumption;
    public List<Item> Gift_Package_Reward;
    public bool isOpen = false;
    public ModelLevelMessage Full_Message;

    public ModelLevelSimpleMessage(ModelLevelMessage message, int starNum)
    {
        id = message.levelID;
        iconSpriteName = message.iconSpriteName;
        starNumber = starNum;
        target = message.getTargetDescription(starNum);
        physicalConsumption = message.physicalConsumption;
        Gift_Package_Reward = message.getGiftPackageReward();
        Full_Message = message;
        // Open means the id is at most NextChallengeLevel(): if that returns 5, ids up to 5 are
        // open and 6 is not.
        isOpen = ModelLevelCompleteManager.instance.NextChallengeLevel() < id ? false : true;
    }
}// class ModelLevelSimpleMessage

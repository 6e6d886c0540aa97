using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the skill data table, copied field by field into SkillData.
/// </summary>
public class SkillConfig  
{
    public int itemID;
    public float duration;
    public float cdTime;
    public int buyNum;
    public string description;
    public int payID;
}


/// <summary>
/// skills is never filled here, so getSkill returns null unless other code adds entries.
/// </summary>
public class SkillConfigManager
{
    private const string CFG_NAME = "skillConfig";
    private static Dictionary<int, SkillV2> skills = new Dictionary<int, SkillV2>();
    

    //根据技能Id返回技能类
    public static SkillV2 getSkill(int skillId)
    {
		if(skills.ContainsKey(skillId))
		{
			return skills[skillId];
		}
        return null;
    }
	

}

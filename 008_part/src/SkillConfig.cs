/*
 * Holds one skill row, and separately caches SkillV2 objects loaded once from the skillConfig
 * file, keyed by skill ID.
 */
using UnityEngine;
using System.Collections.Generic;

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
/// The skills of the skill table, by skill id.
/// </summary>
public class SkillConfigManager
{
    private const string CFG_NAME = "skillConfig";
    private static Dictionary<int, SkillV2> skills = new Dictionary<int, SkillV2>();

    /// <summary>
    /// Runs once before the class is first used; each entry is initialized before it is stored, and
    /// a repeated skillID replaces the earlier entry.
    /// </summary>
    static SkillConfigManager()
    {
        List<SkillV2> list = new List<SkillV2>();
        FileUtil.loadConfig<List<SkillV2>>(CFG_NAME, ref list, null);
        foreach (SkillV2 skill in list)
        {
            skill.Init();
            skills[skill.skillID] = skill;
        }
    }

    //根据技能Id返回技能类
    public static SkillV2 getSkill(int skillId)
    {
		// Unknown IDs give null.
		if(skills.ContainsKey(skillId))
		{
			return skills[skillId];
		}
        return null;
    }
	

}

/*
 * A lazily created singleton that, on first access, reads SkillConfig rows from data/SkillInfo and
 * copies each one into a SkillData keyed by item ID for lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager {


	private const string m_xmlName = "SkillInfo";

	private static SkillManager m_instance;

	private CallBack_Void m_callBack;

	private Dictionary<int, SkillData> m_skillDataDic = new Dictionary<int, SkillData>();


	public SkillManager()
	{
		
	}

	public static SkillManager instance
	{
		get 
		{
			if (m_instance == null)
			{
				m_instance = new SkillManager();
				m_instance.Init();
			}
			return m_instance;
		}
	}
	
	public void Init()
	{
		LoadXML();
	}


	public void InitLog()
	{
	}


	private void LoadXML(){
		// A null result leaves the table empty; a repeated itemID makes Dictionary.Add throw.
		List<SkillConfig> skillConfig = ReflectionUtils.ReadXmlTest_SerializeData<SkillConfig>("data/SkillInfo");
		if (skillConfig != null) {
			for (int i = 0; i < skillConfig.Count; i++) {
				SkillData skillData = new SkillData();
				skillData.m_itemID  = skillConfig[i].itemID;
				skillData.m_duration = skillConfig[i].duration;
				skillData.m_cdTime = skillConfig[i].cdTime;
				skillData.m_buyNum = skillConfig[i].buyNum;
				skillData.m_payID = skillConfig[i].payID;
				skillData.m_description = skillConfig[i].description;
				m_skillDataDic.Add(skillData.m_itemID,skillData);
			}
		}
	}


	/// <summary>
	/// Returns null when no row has this item ID.
	/// </summary>
	public SkillData GetSkillDataByItemID(int itemID)
	{
		if (m_skillDataDic.ContainsKey(itemID)) {
			return m_skillDataDic[itemID];
		}
		else{
			return null;
		}
	}




}

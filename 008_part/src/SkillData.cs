/*
 * Keeps a skill row's values and lazily fetches the matching Item from ItemManager the first time
 * Iitem is read.
 */
using UnityEngine;

public class SkillData: IItemData {

	public int m_itemID;
	public float m_duration;
	public float m_cdTime;
	public int m_buyNum;
	public string m_description;
	public int m_payID;

	private Item m_item;

	public Item Iitem{
		get{
			if(m_item == null)
			{
				m_item = ItemManager.instance.GetItem(m_itemID);
			}
			return m_item;
		}
	}

	public float CDTime{
		get{
			return m_cdTime;
		}
	}

	public float Duration{
		get{
			return m_duration;
		}
	}

}

/*
 * Holds a server URL that JSON serialization writes, plus food, pet and buff tables it skips, so
 * those tables are filled by other code.
 */
using UnityEngine;

[System.Serializable]
public class PetConfigs {
	public string ServerURL;
	
	#region These properties is not automatic serialization in Json, so it will not effect the Json string
	[System.NonSerialized] public PetFood[] m_PetFoodArr;
	[System.NonSerialized] public PetConfig[] m_PetConfigArr;
	[System.NonSerialized] public PetBuff[] m_PetBuffArr;
	#endregion
	
	/// <summary>
	/// Zero when the pet table has not been set.
	/// </summary>
	public int m_TotalPetCount {
		get {
			if (this.m_PetConfigArr != null) {
				return this.m_PetConfigArr.Length;
			}
			
			return 0;
		}
	}
	
}

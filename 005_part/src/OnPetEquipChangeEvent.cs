/*
 * Game event tagged with EVT_TAG that carries the curPetId and prePetId values given to its
 * constructor.
 */
using UnityEngine;

public class OnPetEquipChangeEvent : GameEvent
{
	public OnPetEquipChangeEvent(int curPetId,int prePetId):base(OnPetEquipChangeEvent.EVT_TAG)
	{
		this.curPetId = curPetId;
		this.prePetId = prePetId;
	}
	
	public const string EVT_TAG = "OnPetEquipChangeEvent";
	
	public int curPetId;
	public int prePetId;
}

/*
 * Event carrying the kind of death a character just suffered.
 */
using UnityEngine;

public class CharacterGetDeathEvent:GameEvent{

	public const string Name = "CHARACTER_GET_DEATH_EVT";
	
	public DeathType deathType;

	public CharacterGetDeathEvent(DeathType _deathType) : base(Name)
	{
		this.deathType = _deathType;
	}

}

/*
 * Event carrying the amount of damage a character just took.
 */
using UnityEngine;

public class CharacterGetHurtEvent : GameEvent {

	public const string Name = "CHARACTER_GET_HURT_EVT";

	public float damage;

	public CharacterGetHurtEvent(float damage):base(Name){
		this.damage = damage;
	}
}

/*
 * Event raised when a character picks up a prop, giving the character, the prop type and how long
 * its effect lasts.
 */
using UnityEngine;

public class CharacterGetPropEvent : GameEvent {

	public const string Name = "CHARACTER_GET_PROP_EVT";

	public CharacterControl characterCtrl;
	public PropSpawnType propType;
	public float duration;

	/// <summary>
	/// Duration defaults to 0 when the caller gives none.
	/// </summary>
	public CharacterGetPropEvent(CharacterControl characterCtrl, PropSpawnType propType, float duration = 0 ) : base(Name)
	{
		this.characterCtrl = characterCtrl;
		this.propType = propType;
		this.duration = duration;
	}

}

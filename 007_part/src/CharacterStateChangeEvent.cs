/*
 * Event announcing which state a character has switched to, with the controller that owns it.
 */
using UnityEngine;

public class CharacterStateChangeEvent : GameEvent {
	
	public const string Name = "CHARACTER_STATE_CHANGE_EVT";
	
	public CharacterStateType characterStateType;
	public CharacterControl playerControl;

	public CharacterStateChangeEvent(CharacterStateType type , CharacterControl playerControl) : base(Name)
	{
		characterStateType = type;
		this.playerControl = playerControl;
	}
}

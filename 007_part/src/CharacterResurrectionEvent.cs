/*
 * Event with no payload that marks a character coming back to life.
 */
using UnityEngine;

public class CharacterResurrectionEvent:GameEvent{

	public const string Name = "CHARACTER_RESURRECTION_EVT";

	public CharacterResurrectionEvent() : base(Name)
	{
	}
}

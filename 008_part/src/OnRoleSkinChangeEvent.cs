/*
 * Game event, tagged with a fixed string, carrying a role identifier together with its previous
 * and current skin identifiers.
 */
using ZPStudio;
using UnityEngine;
using Howin;

public class OnRoleSkinChangeEvent : GameEvent
{
	public const string EVT_TAG = "OnRoleSkinChangeEvent";
	public int roleId;
	public int preSkinId;
	public int curSkinId;

	public OnRoleSkinChangeEvent( int roleId, int preSkinId, int curSkinId ) : base( EVT_TAG )
	{
		this.roleId = roleId;
		this.preSkinId = preSkinId;
		this.curSkinId = curSkinId;
	}
}

/*
 * Holds the track data arrays for a boss's thrown objects.
 */
using UnityEngine;

public partial class CommonBossThrowData : MonoBehaviour
{
	public CommonBossThrowTrackData[] trackData;	
}

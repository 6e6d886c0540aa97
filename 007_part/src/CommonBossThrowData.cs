using UnityEngine;

public class CommonBossThrowData : MonoBehaviour
{
	public CommonBossThrowTrackData[] trackData;	
}

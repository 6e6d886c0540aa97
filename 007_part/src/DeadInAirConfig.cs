using UnityEngine;
using System;

/// <summary>
/// 怪物掉落时间
/// </summary>
[Serializable]
public class DeadInAirConfig {
	//掉落时间( 击飞后 )
	public float upDist;		//击飞到最高点距离
	/// <summary>
	/// Seconds to reach the top of the knock-back arc.
	/// </summary>
	public float upTime;		//击飞到最高点时间
	public float airTime;		//空中时间
	public float downTime;		//掉落时间
}

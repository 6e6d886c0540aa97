/*
 * Serializable data pairing a level with per-enemy-ID hit points.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyAttributeBase{
	public int level;
	public EnemyHP[] HP;
}

[Serializable]
public class EnemyHP{
	public int enemyID;
	public int HP;
}

/*
 * Three small enums; BrokenLineSpawnType reuses SpawnType values 54 and 55.
 */
using UnityEngine;

public enum BrokenLineType
{  
    动画播放完触发,
    折点触发,
}

public enum BrokenLineOpenType
{
	扔物品,
    抓物品,
}

public enum BrokenLineSpawnType
{
	障碍物 = SpawnType.障碍物,
    收集物 = SpawnType.收集物,
}

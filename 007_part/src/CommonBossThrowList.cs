using System;
using UnityEngine;


/// <summary>
/// List of boss call intervals.
/// </summary>
[Serializable]
public class CommonBossThrowList
{
    public BossCallInterval[] ids;

}

/*
 * A serializable set of an enemy's held weapon, attack warning and weapon id.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyWeapon
{
    public GameObject weaponInHand;     //手持武器
    public GameObject warning;          //警示敌人攻击
    public int weaponId;        //武器Id
}

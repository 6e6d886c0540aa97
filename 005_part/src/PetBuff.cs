using System;
using UnityEngine;

/// <summary>
/// 宠物buff
/// </summary>
[System.Serializable]
public class PetBuff
{
    /// <summary>
    /// buff id
    /// </summary>
    public int m_Id = 0;

    /// <summary>
    ///  buff情况描述
    /// </summary>
    public string m_Description = "金币获取增加";

    /// <summary>
    /// 初始加成
    /// </summary>
    public float m_InitBonus = 0.05f;

    /// <summary>
    /// 每次等级加成比例增加，s(n)=a+d*n
    /// </summary>
    public float m_BonusIncrement = 0.005f;
}

using UnityEngine;

/// <summary>
/// Sprite names loaded by ImageShareManager.
/// </summary>
public class ImageData
{
    public string m_A;
    public string m_B;
    public string m_C;
    public string m_S;
    /// <summary>
    /// 玩家军衔
    /// </summary>
    public string[] m_playerRankSpriteNameArr;
    /// <summary>
    /// 玩家/AI等级
    /// </summary>
    public string[] m_levelNum;
}

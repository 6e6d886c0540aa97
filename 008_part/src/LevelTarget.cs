/// <summary>
/// Value type pairing an array of enemy type codes with an enemy count.
/// </summary>
public struct LevelTarget
{
    public int[] m_enemyType;
    public int m_enemyNum;
}

/// <summary>
/// Obstacle debuff kinds, where NPC is the single value and the zero default.
/// </summary>
public enum ObstacleDebuffType
{
    NPC
}

/// <summary>
/// Boss throw kinds: 雷管 is 0, the default, and 铃铛 is 1.
/// </summary>
public enum CommonBossThrowType
{ 
    雷管,    
    铃铛,
    
}

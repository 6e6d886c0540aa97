/// <summary>
/// Two death kinds: 普通陆地死亡 is 0 (the default), 掉落死亡 is 1.
/// </summary>
public enum DeathType
{  
	普通陆地死亡,
	掉落死亡,    
}

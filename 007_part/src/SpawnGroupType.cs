/// <summary>
/// Spawn group kinds: 曲线 is 0 and the default, 手动 is 1.
/// </summary>
public enum SpawnGroupType
{
    曲线,
	手动,
}

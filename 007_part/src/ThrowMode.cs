/// <summary>
/// Four throw modes valued 0 (指定) through 3 (与主角不同道).
/// </summary>
public enum ThrowMode
{
	指定,
	随机,
	与主角同道,
	与主角不同道,
}

/// <summary>
/// Two player action kinds, valued 0 and 1 in declaration order.
/// </summary>
public enum PlayerActionType
{
	移到指定道路,
	更改道路编号,
}

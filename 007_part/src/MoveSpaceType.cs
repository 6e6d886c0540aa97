/// <summary>
/// Two movement-space choices, valued 0 and 1 in declaration order.
/// </summary>
public enum MoveSpaceType
{  
	相对世界位置移动,
	相对局部位置移动,
}

/// <summary>
/// Delegate type that receives a float distance and returns nothing.
/// </summary>
public delegate void PlayerResurrectClearObstacle(float distance);

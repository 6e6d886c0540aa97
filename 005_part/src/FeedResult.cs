/// <summary>
/// Outcomes of feeding a pet, from lacking food through success.
/// </summary>
public enum FeedResult 
{
    InsufficientFood = 0,
    ReachToMaxLevel,
    EvoLimited, //进化限制了升级
    Success
}

/// <summary>
/// Movement states; order sets the values, so append only.
/// </summary>
public enum CharacterStateType
{
    Running, // 直道状态

    SplineRun, // 转弯的时候的状态，可以加速也可以减速
    
    PathRun, // 抛物线状态
}

/// <summary>
/// How an obstacle hits a runner: a plain collision costs health, a burning one kills outright.
/// </summary>
public enum HitType
{
    Colider = 0,
    ConflagrationColider = 1,
}

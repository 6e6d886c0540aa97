/// <summary>
/// Particle pool ids after LTPoolConfig.Kind_Particle's.
/// </summary>
public enum Particle_EnumName
{
    FlyToHeroCure = 7,
    TargetReached = 8,
}

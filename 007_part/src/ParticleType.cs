/// <summary>
/// Particle options: 无 is 0 and the default, 距离触发 is 1.
/// </summary>
public enum ParticleType
{    
    无,
    距离触发,
}

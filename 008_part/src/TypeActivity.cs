/// <summary>
/// Two activity kinds, Fish as zero and Shoot as one.
/// </summary>
public enum TypeActivity
{
    Fish = 0,
    Shoot = 1
}

/// <summary>
/// Evolution modes, normal and advanced, numbered starting at zero.
/// </summary>
public enum EvoMode {

    Normal = 0,
    Advanced
}

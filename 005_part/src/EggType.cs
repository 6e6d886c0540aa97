/// <summary>
/// Egg tiers, normal and advanced, numbered starting at one.
/// </summary>
public enum EggType {

    Normal = 1,
    Advanced

}

/// <summary>
/// Sidewall generator kinds held in SidewallMeshGenerator.type, with Wall as the single value.
/// </summary>
public enum SidewallMeshGeneratorType
{
    Wall
}

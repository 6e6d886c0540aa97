/// <summary>
/// Kinds of downloadable file; PathConfig maps each to a folder and an extension.
/// </summary>
public enum ConfigType
{
    XML,
    IMAGE,
    PREFAB,
}

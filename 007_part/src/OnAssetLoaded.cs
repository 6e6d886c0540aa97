/// <summary>
/// Delegate type taking no arguments and returning nothing; any void() method fits.
/// </summary>
public delegate void OnAssetLoaded();

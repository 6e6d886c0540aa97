/// <summary>
/// A water road: its own texture repeats every WaterTextureWidth across and WaterTextureLen along.
/// </summary>
public class TrackMaterialWater : TrackMaterial
{
    public float WaterTextureWidth = 10;
    public float WaterTextureLen = 20;
}

/// <summary>
/// The material of each road type; a river is water.
/// </summary>
public class TrackMaterialFactory
{
    private static TrackMaterialFactory factory = new TrackMaterialFactory();

    public static TrackMaterialFactory Instance
    {
        get { return factory; }
    }

    public TrackMaterial GetMaterial(TrackMaterialType type)
    {
        TrackMaterial material = type == TrackMaterialType.River ? new TrackMaterialWater() : new TrackMaterial();
        material.type = type;
        return material;
    }
}

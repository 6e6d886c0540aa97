using UnityEngine;

/// <summary>
/// The road texture's layout: the floor and wall rects in texels of the shared texture, how many
/// world units one texture length covers, and how finely chunks are cut into track points.
/// </summary>
public class TrackMaterial
{
    public TrackMaterialType type;

    public float TextureWidth = 1024;
    public float TextureHeight = 1024;
    public Rect FloorTextureRect = new Rect(0, 0, 512, 1024);
    public Rect WallTextureRect = new Rect(512, 0, 512, 1024);

    public float FloorTextureLen = 20;
    public float WallTextureLen = 20;
    public float WallTextureMinHeight = 100;

    public float WAYPOINT_INTERPOLATION_RESOLUTION = 5;
    public float RIVER_MESH_WIDTH = 10;
}

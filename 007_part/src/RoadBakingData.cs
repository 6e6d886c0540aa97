using System;
using UnityEngine;

/// <summary>
/// The baked lightmap placement of one decoration layout of one road: one entry per renderer,
/// in the order the layout's renderers are found.
/// </summary>
[Serializable]
public class RoadBakingData
{
    [Serializable]
    public class RendererBaking
    {
        public int lightmapIndex = -1;
        public Vector4 lightmapTilingOffset;
    }

    public string modelRoot;
    public int groupId;
    public RendererBaking[] roadBakingData;
}

using System;

/// <summary>
/// One kind of pickup an enemy drops on death: minCount to maxCount of pool "PickUp" id type.
/// </summary>
[Serializable]
public class LostSet
{
    public PickUpType type = PickUpType.ROAD_COIN_1;
    public int minCount;
    public int maxCount;
}

/// <summary>
/// A pickup's prefab id in the "PickUp" pool. Each value is also the G_DataType slot that counts
/// that pickup in a run (ROAD_COIN_1 is CoinNum), so GameDataManager.getVali(PickUpType) reads how
/// many were picked up.
/// </summary>
public enum PickUpType
{
    ROAD_COIN_1 = 1,
}

/// <summary>
/// Prop spawn kinds valued 0 (Magnet) through 6 (手枪).
/// </summary>
public enum PropSpawnType
{
    Magnet,
    Flyer,
    Shield,
    PetItem,
    GrowUp,
    DriverTiger,
	手枪,
}

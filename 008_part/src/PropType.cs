/// <summary>
/// Prop kinds with explicit, non-sequential values: Shield 3, DoubleCoin 4, Magnet 20,
/// StartRideShark 21.
/// </summary>
public enum PropType
{
    Magnet = 20,
    Shield = 3,
    StartRideShark = 21,
    DoubleCoin = 4
}

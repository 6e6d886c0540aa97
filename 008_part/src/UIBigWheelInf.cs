/// <summary>
/// The big-wheel screen as UIBigWheelManager holds it; the screen registers itself on waking.
/// </summary>
public interface UIBigWheelInf
{
}

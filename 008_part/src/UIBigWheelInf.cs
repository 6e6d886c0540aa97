/// <summary>
/// What UIBigWheelManager.RegisterInf keeps.
/// </summary>
public interface UIBigWheelInf
{
}

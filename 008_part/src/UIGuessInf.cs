/// <summary>
/// What UIGuessManager.RegisterInf keeps.
/// </summary>
public interface UIGuessInf
{
}

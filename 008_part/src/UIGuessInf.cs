/// <summary>
/// The guess-the-size screen as UIGuessManager holds it; the screen registers itself on waking.
/// </summary>
public interface UIGuessInf
{
}

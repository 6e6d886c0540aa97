namespace LanbeRa
{
    /// <summary>
    /// The same logger under the other company namespace.
    /// </summary>
    public class Logger : ZPStudio.Logger
    {
    }
}

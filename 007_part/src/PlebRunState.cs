/// <summary>
/// Which way a runner that finds its own ground follows the ground's track nodes.
/// </summary>
public enum PlebRunState
{
    Normal,
    Reverse,
}

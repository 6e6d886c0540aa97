/// <summary>
/// CG is the zero default.
/// </summary>
public enum humansState
{
    CG,
    Game,
    Over,
	RideShark    
}

/// <summary>
/// An empty interface: implementers need provide no members.
/// </summary>
public interface PetInf
{
}

/// <summary>
/// One pet's row of the pet configs.
/// </summary>
public class PetConfig
{
}

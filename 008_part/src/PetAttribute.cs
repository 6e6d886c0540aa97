/// <summary>
/// One pet's state; m_EvoLevel counts from 1.
/// </summary>
public class PetAttribute
{
    public int m_EvoLevel;
}

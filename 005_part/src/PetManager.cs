/// <summary>
/// The pets by pet id (the pet's item id). A pet's evolution level is its item's level.
/// </summary>
public class PetManager
{
    private static PetManager s_instance;

    public PetConfigs m_PetConfigs = new PetConfigs();

    public static PetManager SharedPetManager()
    {
        if (s_instance == null)
        {
            s_instance = new PetManager();
        }
        return s_instance;
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        PetAttribute attribute = new PetAttribute();
        attribute.m_EvoLevel = ItemManager.instance.GetItem(petId).Level;
        return attribute;
    }
}

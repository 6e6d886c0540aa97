/*
 * Keeps one shared PetManager, created on first use through SharedPetManager or instance. The pet
 * rows are loaded from the PetAttr table on the first read of petConfigs and cached in
 * m_PetConfigs, and every lookup is a linear scan of that array. Owned count and level come from
 * ItemManager. The current pet is read and written through GameDataManager, and ICurrentIDs uses
 * -1 to mean none.
 */
using System.Collections.Generic;

/// <summary>
/// The pets by pet id (the pet's item id). A pet's evolution level is its item's level; the pet
/// rows come from data/PetAttr, read on first need. The pet taken into runs is G_DataType.Pet_ID.
/// </summary>
public class PetManager : IManager
{
    private const string c_configName = "PetAttr";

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

    public static PetManager instance
    {
        get
        {
            return SharedPetManager();
        }
    }

    private PetConfig[] petConfigs
    {
        get
        {
            // Loaded once: no reload handler is passed, so an updated PetAttr is not seen until
            // m_PetConfigArr is cleared. A failed load leaves the list empty, and the empty array
            // is cached too, so loading is not retried.
            if (m_PetConfigs.m_PetConfigArr == null)
            {
                List<PetConfig> list = new List<PetConfig>();
                FileUtil.loadConfig<List<PetConfig>>(c_configName, ref list, null);
                m_PetConfigs.m_PetConfigArr = list.ToArray();
            }
            return m_PetConfigs.m_PetConfigArr;
        }
    }

    public int PetCount
    {
        get
        {
            return petConfigs.Length;
        }
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        PetAttribute attribute = new PetAttribute();
        attribute.m_PetID = petId;
        // A fresh snapshot on each call; m_Config is null when no row has this item id.
        attribute.m_EvoLevel = ItemManager.instance.GetItem(petId).Level;
        attribute.m_Config = getPetConfigByItemID(petId);
        return attribute;
    }

    public PetAttribute getPetAttributeByItemID(int itemID)
    {
        return GetPetAttribute(itemID);
    }

    public PetConfig getPetConfigByItemID(int itemID)
    {
        foreach (PetConfig config in petConfigs)
        {
            // With duplicate item ids, the first row wins; getPetConfigByIndex behaves the same
            // for indexes.
            if (config.itemID == itemID)
            {
                return config;
            }
        }
        return null;
    }

    public PetConfig getPetConfigByIndex(int index)
    {
        foreach (PetConfig config in petConfigs)
        {
            if (config.index == index)
            {
                return config;
            }
        }
        return null;
    }

    public int getCurPetItemID()
    {
        return GameDataManager.getCurrentPetId();
    }

    public List<int> getNotBuyList()
    {
        List<int> list = new List<int>();
        foreach (PetConfig config in petConfigs)
        {
            // A count of 0 or less counts as not owned.
            if (ItemManager.instance.GetItem(config.itemID).Count <= 0)
            {
                list.Add(config.itemID);
            }
        }
        return list;
    }

    public int ICurrentID
    {
        get
        {
            return getCurPetItemID();
        }
        set
        {
            GameDataManager.setVal(G_DataType.Pet_ID, value);
        }
    }

    public List<int> ICurrentIDs
    {
        get
        {
            List<int> list = new List<int>();
            // -1 stands for no pet and gives an empty list.
            if (ICurrentID != -1)
            {
                list.Add(ICurrentID);
            }
            return list;
        }
        set
        {
            // Only the first id is kept, so [5, 7] sets 5; null or an empty list sets -1.
            ICurrentID = (value == null || value.Count == 0) ? -1 : value[0];
        }
    }

    public List<IPayData> IData
    {
        get
        {
            // Built anew on each read, with one attribute per row in table order.
            List<IPayData> list = new List<IPayData>();
            foreach (PetConfig config in petConfigs)
            {
                list.Add(GetPetAttribute(config.itemID));
            }
            return list;
        }
    }
}

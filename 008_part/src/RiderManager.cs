/*
 * Builds a lazily created singleton the first time instance is read. It loads rider records from
 * data/riderAttrCfg through ReflectionUtils and stores them in a map keyed by itemId. getRider
 * accepts either a full id or a short id below 930, which it shifts up by 930.
 */
using System.Collections.Generic;

public class RiderManager
{
    private const string Rider_Attr_Config_Name = "riderAttrCfg";
    private const string Rider_Level_Config_Name = "riderLevelCfg";

    private const string Rider_Config_Name = "rideUrlrCfg";
    private Dictionary<int, Rider> riderMap;
    private static RiderManager s_instance;

    public static RiderManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new RiderManager();
                s_instance.riderMap = new Dictionary<int, Rider>();
                foreach (Rider rider in ReflectionUtils.ReadXmlTest_SerializeData<Rider>("data/" + Rider_Attr_Config_Name))
                {
                    // Dictionary.Add throws on a repeated key, so each record's itemId must be
                    // unique.
                    s_instance.riderMap.Add(rider.itemId, rider);
                }
            }
            return s_instance;
        }
    }

    public RiderConfig mConfig;
    public int RiderCount
    {
        get
        {
            return riderMap.Count;
        }
    }

    public Rider getRider(int riderId)
    {
        // For example, id 5 becomes 935, while ids of 930 and above are used unchanged.
        if (riderId < 930)
        {
            riderId = riderId + 930;
        }
        if (riderMap.ContainsKey(riderId))
        {
            return riderMap[riderId];
        }
        // Ids with no matching record return null instead of throwing.
        return null;
    }
}

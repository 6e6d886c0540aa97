using UnityEngine;

/// <summary>
/// One caught fish: its kind and a weight and length drawn within the kind's ranges.
/// </summary>
public class FishData
{
    public FishConfig FfishConfig;
    public float weight;
    public float length;

    public void init(int itemID)
    {
        FfishConfig = FishManager.instance.getFishConfigByItemID(itemID);
        weight = Random.Range(FfishConfig.weightMin, FfishConfig.weightMax);
        length = Random.Range(FfishConfig.lengthMin, FfishConfig.lengthMax);
    }
}

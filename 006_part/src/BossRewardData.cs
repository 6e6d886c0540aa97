/*
 * Pairs an item id with a count and passes both to a DataSerializer by ref, keyed by their field
 * names.
 */
using System;

[Serializable]
public class BossRewardData : IDataSerializable
{
    [DataSerializable]
    public int itemID;

    [DataSerializable]
    public int count;

    #region IDataSerializable members
    public void Serialize(DataSerializer dataSerializer)
    {

        dataSerializer.Serialize("itemID", ref itemID);

        dataSerializer.Serialize("count", ref count);

    }
    #endregion
}

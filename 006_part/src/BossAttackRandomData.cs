/*
 * Pairs an id with an integer probability and passes both to a DataSerializer by ref, keyed by
 * their field names.
 */
using System;

[Serializable]
public class BossAttackRandomData : IDataSerializable
{
    [DataSerializable]
    public int id;

    [DataSerializable]
    public int probability;

    #region IDataSerializable members
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("id", ref id);

        dataSerializer.Serialize("probability", ref probability);
    }
    #endregion
}

/*
 * Boss data made of the shared enemy fields plus three stage positions.
 */
using UnityEngine;

public class BossControlData : BaseEnemyControlData, IDataSerializable
{

    [DataSerializable]
    public Vector3 StageAPos;

    [DataSerializable]
    public Vector3 StageBPos;

    [DataSerializable]
    public Vector3 StageCPos;

    #region IDataSerializable members

    public void Serialize(DataSerializer dataSerializer)
    {
        // Shared base fields are handed over first, then stage positions A, B and C in that order.
        BaseSerialize(dataSerializer);

        dataSerializer.Serialize("StageAPos", ref StageAPos);

        dataSerializer.Serialize("StageBPos", ref StageBPos);

        dataSerializer.Serialize("StageCPos", ref StageCPos);
    }
    #endregion
}

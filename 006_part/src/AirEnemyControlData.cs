/*
 * Holds the saved settings for one air enemy. These are the shared placement and spawn fields from
 * BaseEnemyControlData plus its own chase, attack, hurt and death effect, and drop values.
 * Serialize hands each field to a DataSerializer by ref, so the serializer can read it or assign
 * it back. Base fields go first, then this class's seventeen fields in declaration order.
 */
using UnityEngine;

public class AirEnemyControlData : BaseEnemyControlData, IDataSerializable
{
    [DataSerializable]
    public int curveId;

    [DataSerializable]
    public int chaseType;

    [DataSerializable]
    public float chaseSpeed;

    [DataSerializable]
    public float attackDelay;

    [DataSerializable]
    public int attackCount;

    [DataSerializable]
    public float attackStep;

    [DataSerializable]
    public Vector3 attackTargetPos;

    [DataSerializable]
    public Vector3 attackControlPos;

    [DataSerializable]
    public float attackFlyTime;


    [DataSerializable]
    public bool openHurtEffect;

    [DataSerializable]
    public bool openHurtPause;

    [DataSerializable]
    public bool openDieEffect;

    [DataSerializable]
    public bool IsBeCrited = false;

    [DataSerializable]
    public bool IsLookAtNothing;


    [DataSerializable]
    public int dropKind;

    [DataSerializable]
    public int dropId;

    [DataSerializable]
    public int dropRate;


    #region Constructor
    /// <summary>
    /// Leaves every field at its type default; the false initializer on IsBeCrited gives the same
    /// value.
    /// </summary>
    public AirEnemyControlData()
    {
        
    }
    #endregion

    #region IDataSerializable members
    public void Serialize(DataSerializer dataSerializer)
    {
        // Base fields are handed over before this class's own, so every record follows one fixed
        // order.
        BaseSerialize(dataSerializer);

        // The string key, not the field name, is all the serializer sees, so each key must keep
        // its exact spelling for stored values to match.
        dataSerializer.Serialize("curveId", ref curveId);

        dataSerializer.Serialize("chaseType", ref chaseType);

        dataSerializer.Serialize("chaseSpeed", ref chaseSpeed);

        dataSerializer.Serialize("attackDelay", ref attackDelay);

        dataSerializer.Serialize("attackCount", ref attackCount);

        dataSerializer.Serialize("attackStep", ref attackStep);

        dataSerializer.Serialize("attackTargetPos", ref attackTargetPos);

        dataSerializer.Serialize("attackControlPos", ref attackControlPos);

        dataSerializer.Serialize("attackFlyTime", ref attackFlyTime);


        dataSerializer.Serialize("openHurtEffect", ref openHurtEffect);

        dataSerializer.Serialize("openHurtPause", ref openHurtPause);

        dataSerializer.Serialize("openDieEffect", ref openDieEffect);

        dataSerializer.Serialize("IsBeCrited", ref IsBeCrited);

        dataSerializer.Serialize("IsLookAtNothing", ref IsLookAtNothing);


        dataSerializer.Serialize("dropKind", ref dropKind);

        dataSerializer.Serialize("dropId", ref dropId);

        dataSerializer.Serialize("dropRate", ref dropRate);

    }
    #endregion
}

using System;
using UnityEngine;

/// <summary>
/// A death zone of a decoration layout: a trigger box, saved as a BoxColliderData is, and the
/// point the runner comes back to life at.
/// </summary>
[Serializable]
public class DeadTriggerData : BoxColliderData, IDataSerializable
{
    [DataSerializable]
    public Vector3 resurrectPosition;

    public new void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("resurrectPosition", ref resurrectPosition);
    }
}

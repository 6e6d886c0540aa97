/*
 * Holds the settings of one BrokenLineAnimEventData entry: a type code, an animation name and
 * speed, a loop flag, a move speed and the isExpend flag. Serialize hands each field by ref to the
 * DataSerializer, keyed by its own field name.
 */
using System;
using UnityEngine;

[Serializable]
public class BrokenLineAnimEventData: IDataSerializable
{
    [DataSerializable]
    public int type;
    [DataSerializable]
    public string animName;
    [DataSerializable]
    public float animSpeed;
    [DataSerializable]
    public bool loop;
    [DataSerializable]
    public float moveSpeed;
    [DataSerializable]
    public bool isExpend;
    
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("type", ref type);
        dataSerializer.Serialize("animName", ref animName);
        dataSerializer.Serialize("animSpeed", ref animSpeed);
        dataSerializer.Serialize("loop", ref loop);
        dataSerializer.Serialize("moveSpeed", ref moveSpeed);
        dataSerializer.Serialize("isExpend", ref isExpend);      
    }
}

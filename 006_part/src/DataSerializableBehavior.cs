using System;
using UnityEngine;

/// <summary>
/// A scene object of the level editor that stands for one record. The records nested in it stand
/// under it, an array of them under a child named after the array's key.
/// </summary>
public abstract class DataSerializableBehavior : MonoBehaviour
{
    public abstract IDataSerializable GetDataSerializable();

    /// <summary>
    /// The nearest object above this one whose record is of the given type, or null.
    /// </summary>
    public DataSerializableBehavior FindParentWithDataOfType(Type type)
    {
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            DataSerializableBehavior behavior = parent.GetComponent<DataSerializableBehavior>();
            if (behavior != null && type.IsInstanceOfType(behavior.GetDataSerializable()))
            {
                return behavior;
            }
        }
        return null;
    }

    public DataSerializableArrayBehavior GetArrayBehavior(string key)
    {
        foreach (Transform child in transform)
        {
            DataSerializableArrayBehavior array = child.GetComponent<DataSerializableArrayBehavior>();
            if (array != null && child.name == key)
            {
                return array;
            }
        }
        return null;
    }
}

using System;

/// <summary>
/// Marks a saved field for the level editor: whether it is shown, its label, the factory of its
/// nested records and the value a new record starts with. Reading and writing go by the records'
/// own Serialize, not by this mark.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DataSerializableAttribute : Attribute
{
    public bool visible = true;
    public Type factory;
    public string editorName;
    public float defaultValueFloat;
    public float defaultValueV1;
    public float defaultValueV2;
}

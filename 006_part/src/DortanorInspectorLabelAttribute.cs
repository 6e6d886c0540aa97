using System;

/// <summary>
/// The label the level editor shows for a field instead of its name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DortanorInspectorLabelAttribute : Attribute
{
    public string label;

    public DortanorInspectorLabelAttribute(string label)
    {
        this.label = label;
    }
}

using System;

/// <summary>
/// The label the inspector shows for a field instead of its name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorLabelAttribute : Attribute
{
    public string label;

    public HowinInspectorLabelAttribute(string label)
    {
        this.label = label;
    }
}

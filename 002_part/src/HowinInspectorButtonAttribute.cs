using System;

/// <summary>
/// Draws a button labelled label in the inspector at the field; pressing it calls the component's
/// method methodName, private ones too.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HowinInspectorButtonAttribute : Attribute
{
    public string label;
    public string methodName;

    public HowinInspectorButtonAttribute(string label, string methodName)
    {
        this.label = label;
        this.methodName = methodName;
    }
}

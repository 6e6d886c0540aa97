using System;

/// <summary>
/// Keeps a field out of the level editor's inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DortanorInspectorHideAttribute : Attribute
{
}

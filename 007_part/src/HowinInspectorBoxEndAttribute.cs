using System;

/// <summary>
/// Closes the inspector group a HowinInspectorBoxStart opened.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxEndAttribute : Attribute
{
}

using System;

/// <summary>
/// Opens a framed group in the inspector at the field, folded when isFold; HowinInspectorBoxEnd
/// closes it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxStartAttribute : Attribute
{
    public bool isFold;

    public HowinInspectorBoxStartAttribute(bool isFold)
    {
        this.isFold = isFold;
    }
}

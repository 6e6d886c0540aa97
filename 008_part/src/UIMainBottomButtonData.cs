/// <summary>
/// Pairs a UIMainBottomButtonType with an Item value.
/// </summary>
public struct UIMainBottomButtonData
{
    public UIMainBottomButtonType type;
    public Item item;
}

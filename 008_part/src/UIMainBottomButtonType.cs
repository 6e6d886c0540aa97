/// <summary>
/// Four bottom-button states, Normal, Equiped, Unequiped and Upgrade, numbered zero to three.
/// </summary>
public enum UIMainBottomButtonType
{
    Normal = 0,
    Equiped = 1,
    Unequiped = 2,
    Upgrade = 3
}

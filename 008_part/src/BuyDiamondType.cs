/// <summary>
/// Values start at 1, so the default value 0 matches no member.
/// </summary>
public enum BuyDiamondType
{
    Type_6_d70 = 1,
    Type_d20_magnet4 = 2,
    Type_d20_shield4 = 3,
    Type_DoubleCoin = 4
}

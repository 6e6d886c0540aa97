/// <summary>
/// Diamond purchase options, with None as zero and four named bundles.
/// </summary>
public enum BuyDiamondType
{
    None = 0,
    Type_6_d70 = 1,
    Type_d20_magnet4 = 2,
    Type_d20_shield4 = 3,
    Type_DoubleCoin = 4
}

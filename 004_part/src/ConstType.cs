/// <summary>
/// Shared static strings and numbers: sprite names for the star states, the win and lose screens
/// and the VIP claim labels, a display label for permanent physical, and coin and diamond prices
/// for physical. They are static fields, not const, so any code can reassign them.
/// </summary>
public class ConstType
{
    public static string LIANG_STAR = "gq_liangxingxing";
    public static string AN_STAR = "gq_anxingxing";
    public static string HEI_STAR = "gq_heixingxing";
    public static string PERMANENT_PHYSICAL = "无限";
    public static string WIN_SPRTENAME = "guanqiajiesuan_18";
    public static string LOSE_SPRITENAME = "guanqiajiesuan_1";
    public static string VIP_LINGQU_NAME = "gq_viplingqutext";
    public static string VIP_YILINGQU_NAME = "gq_vipyilingqutext";
    public static string c_lose_spriteName = "allstar_end_";
    public static int physical_coin_price = 2500;
    public static int physical_coin_number = 10;
    public static int physical_diamond_price = 70;
}

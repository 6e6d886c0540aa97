/// <summary>
/// Why a payment is made, as the pay-intent log reports it.
/// </summary>
public enum PayReason
{
    UPGRADE_SOLDIER,
    Unlock,
    Upgrade,
    Cost,
    EveryDayGift,
    FEATURE,
    GIFT_STORE,
    PAY,
    Propshop,
    Purchase,
    Shopping,
    USE_PROPS,
    buygood,
    前方吃宝箱,
}

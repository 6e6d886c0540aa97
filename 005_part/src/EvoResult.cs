/// <summary>
/// Only Success means evolution happened; the other values name the failed check.
/// </summary>
public enum EvoResult {

    InsufficientPet = 0, //养成台配件不足
    NonQualified, //不满足进化条件
    Success
}

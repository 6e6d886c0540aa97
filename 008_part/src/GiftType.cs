/// <summary>
/// Five gift categories, Pet through ZJGift, numbered zero to four.
/// </summary>
public enum GiftType
{
    Pet = 0,
    Role = 1,
    Rider = 2,
    Prop = 3,
    ZJGift = 4
}

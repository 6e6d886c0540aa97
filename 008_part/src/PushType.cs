/*
 * Serializable push categories numbered zero to thirteen, from Random through the final 游戏失败
 * entry.
 */
using System;

[Serializable]
public enum PushType
{
    Random = 0,
    Role = 1,
    Skin = 2,
    Pet = 3,
    Rider = 4,
    RoleGift = 5,
    PetGift = 6,
    RiderGift = 7,
    Prop = 8,
    Equip = 9,
    Backpack = 10,
    Hat = 11,
    Ship = 12,
    游戏失败 = 13,
}

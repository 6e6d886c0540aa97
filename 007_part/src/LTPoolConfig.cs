/// <summary>
/// Holds the category names passed to LTPoolManager, as Walker does with Weapon when it spawns a
/// projectile, along with enums that number particle, prefab and pick-up kinds.
/// </summary>
public static class LTPoolConfig {
    public const string Pet = "Pets/Model";
    public const string Enemy = "Enemy";
    public const string Weapon = "Weapon";

    public const string Bullet = "Bullet";

    public const string PickUp = "PickUp";

    public const string Obstacle = "Obstacle";

    public const string Build = "Build";
    public const string Collect = "Collect";
    public const string Particle = "Particle";

    public const string Boss = "Boss";

    public const string Buff = "Buff";

    public const string Props = "Props";
    public enum Kind_Particle
    {
        /// <summary>
        /// 消失
        /// </summary>
        DisAppear = 1,
        FlyCoin = 2,
        
        FlyExp = 3,

        DisAppear2 = 4,
        ClearEnemy = 5,

        Treasure = 6,
    };

    /// <summary>
    /// Pool categories named by their member, e.g. Kind_Prefab.Weapon.ToString() is Weapon.
    /// </summary>
    public enum Kind_Prefab
    {
        Weapon,
    };

    public enum Kind_PickUp
    {
        Gold = 1,
        Diamond = 2,
        Chest = 5,
        /// <summary>
        /// Max is one above the highest kind, Chest; values 3 and 4 are skipped, so Max is not a
        /// count of kinds.
        /// </summary>
        Max = 6,
    };
}

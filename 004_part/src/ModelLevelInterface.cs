/// <summary>
/// What the level-mode screens ask of the rest of the game: its screens (level info, VIP shop,
/// balloon gift, map), its reward bonus, sounds and sprites, and the top-up purchase.
/// </summary>
public interface ModelLevelInterface
{
    void ShowVIP();

    void ShowLevelInfoPanel(int level);

    void EnterModelLevel();

    void GameToMapUI(bool win);

    void EndEndless();

    void OpenRecommendGunSwitch();

    /// <summary>
    /// The count after the player's reward bonus.
    /// </summary>
    float CalcRewardResult(float count);

    void PlayMusic(PlayMusicID id);

    /// <summary>
    /// False when the balloon gift is not shown; otherwise callback tells whether it was taken.
    /// </summary>
    bool ShowBallonPackage(CallBack_Void_B callback);

    /// <summary>
    /// Buys price of costItem the player is short of; callback tells whether it was paid.
    /// </summary>
    void BuyPermanentPhysical(ItemID costItem, int price, CallBack_Void_B callback);

    string getSpriteName(int itemId);

    string GetLevelTypeSpriteName(int level);
}

/// <summary>
/// Contract the UI calls into for game actions and queries: coins and pets, pause, resume and state
/// checks, loading progress, gun selection, props and skills. UseProp returns a bool and takes
/// duration by ref, so an implementation can write a duration back to the caller.
/// </summary>
public interface UIInterface
{
    void addCoin(int num);
    void addPet();
    void createRoadAndRole(bool bl);
    int GetEXPOfRank();
    float getLoadAssetPercent();
    int getPlayerSingleRoundCurrencyWithoutEncode();
    bool isDoubleCoin();
    bool isTutorial();
    bool IsGameRunState();
    void overCg();
    void OnClickRetreat();
    bool PauseGame();
    void PlayChoiceAnima(int petId);
    void PlayNeedPetAni();
    void PlayRoleChoiceAnima(int aniId);
    void Resurrection();
    void ResumeGame();
    void ReverseGameState();
    void SaveGameStateAndPause();
    bool SelectMainGun();
    bool SelectSideGun();
    void SummonPet();
    bool UseProp(PropType type, ref float duration);
    bool UseRoleSkill(int skillID, bool release);
}

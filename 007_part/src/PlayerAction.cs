/// <summary>
/// Five player actions valued 0 (SwipeRight) through 4 (TestPet).
/// </summary>
public enum PlayerAction
{
    SwipeRight,
    ShowFog,
    ForbidSkill,
    CanUseSkill,
    TestPet
}

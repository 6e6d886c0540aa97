/// <summary>
/// Where the pet screen was entered from, with fixed numeric codes.
/// </summary>
public enum EnterPetFrom {
	Normal = 0,
	BOSS_ACTIVITY = 1,
	ACTIVITY_LEVEL = 2,
	Other = 3,
}

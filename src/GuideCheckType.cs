/// <summary>
/// Twelve guide trigger checks, numbered from FirstInGame = 0 to MapCanUnlock = 11.
/// </summary>
public enum GuideCheckType
{
	FirstInGame,
	ProductExpand,
	ProductUnlockAndNotFirstOpenView,
	FirstOpenView,
	Rebirth,
	ProductCanBuy,
	RebirthUnlock,
	UnlockFirstOpenView,
	OpenView,
	FirstOpenChallengeAndCanGetReward,
	GildUnlock,
	MapCanUnlock
}

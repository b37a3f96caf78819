/// <summary>
/// Read-only game totals: figures for each map keyed by mapId, as BigNumber amounts or int counts,
/// plus four global int counters for event plays and trophies.
/// </summary>
public interface ICrossDataProvider
{
	BigNumber CurrenyMoneyAtLevel(int mapId);

	BigNumber TotalMoneyAtLevel(int mapId);

	int TotalClaimTimesAtLevel(int mapId);

	BigNumber TotalAngelAtLevel(int mapId);

	BigNumber SacrificedAngelAtLevel(int mapId);

	int MapLevel(int mapId);

	int TotalUnlockTimesAtLevel(int mapId);

	int TotalEventPlayTimes { get; }

	int TotalGoldTrophyObtainedTimes { get; }

	int TotalSiliverTrophyObtainedTimes { get; }

	int TotalCopperTrophyObtainedTimes { get; }
}

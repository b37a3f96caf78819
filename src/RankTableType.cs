/// <summary>
/// Rank table kinds, with None = 0 as the default.
/// </summary>
public enum RankTableType
{
	None,
	MyRank,
	Top50Rank,
	RewardTiers
}

/// <summary>
/// Two rank table column headers, Rank = 0 and Reward = 1.
/// </summary>
public enum RankTableHeader
{
	Rank,
	Reward
}

/// <summary>
/// Two map centering strategies; Strategy_1 is 0 and so the default.
/// </summary>
public enum MapAdventuresCenterStrategy
{
	Strategy_1,
	Strategy_2
}

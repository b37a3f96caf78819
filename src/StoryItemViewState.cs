/// <summary>
/// Three story item states; HasUnlocked is 0 and so the default.
/// </summary>
public enum StoryItemViewState
{
	HasUnlocked,
	MoneyNotEnough,
	MoneyEnough
}

/// <summary>
/// Banner positions start at 1, so the default value 0 is unnamed.
/// </summary>
public enum IronSourceBannerPosition
{
	TOP = 1,
	BOTTOM
}

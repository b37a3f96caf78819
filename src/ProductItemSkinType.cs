/// <summary>
/// Item skin kinds, with None = 0 as the default.
/// </summary>
public enum ProductItemSkinType
{
	None,
	Normal,
	Gild
}

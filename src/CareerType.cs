/// <summary>
/// What a career list entry shows: a suit, or an event badge.
/// </summary>
public enum CareerType
{
	Suit,
	Badge
}

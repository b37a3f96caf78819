/// <summary>
/// Long-based bonus that either adjusts a BigNumber in place or returns an adjusted long.
/// </summary>
public interface ILongBonus
{
	void ApplyBonus(ref BigNumber originNumber);

	long ApplyBonus(long originNumber);

	void UpdateBonus(long value);

	long bonus { get; }
}

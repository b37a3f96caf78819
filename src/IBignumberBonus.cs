/// <summary>
/// Bonus over BigNumber values; ApplyBonus changes the caller's number in place through ref.
/// </summary>
public interface IBignumberBonus
{
	void ApplyBonus(ref BigNumber originNumber);

	void UpdateBonus(BigNumber value);

	BigNumber bonus { get; }
}

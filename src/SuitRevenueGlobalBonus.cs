/// <summary>
/// The revenue bonus of the worn suits: value is the added rate, so revenue is multiplied by
/// 1 + value (0: no bonus). UpdateBonus replaces the value with the number of the one given.
/// </summary>
public class SuitRevenueGlobalBonus : IBignumberBonus
{
	private double rate;

	public SuitRevenueGlobalBonus(float bonus)
	{
		rate = bonus;
	}

	public BigNumber bonus
	{
		get { return new BigNumber().SetNumber(1 + rate); }
	}

	public void ApplyBonus(ref BigNumber originNumber)
	{
		originNumber = originNumber * bonus;
	}

	public void UpdateBonus(BigNumber value)
	{
		rate = value.number;
	}
}

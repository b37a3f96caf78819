/// <summary>
/// The revenue bonus of upgrades for every product: each one multiplies it by its value.
/// </summary>
public class ProductRevenueGlobalBonus : IBignumberBonus
{
	private BigNumber multiplier;

	public ProductRevenueGlobalBonus(double bonus)
	{
		multiplier = new BigNumber().SetNumber(bonus);
	}

	public BigNumber bonus
	{
		get { return multiplier; }
	}

	public void ApplyBonus(ref BigNumber originNumber)
	{
		originNumber = originNumber * multiplier;
	}

	public void UpdateBonus(BigNumber value)
	{
		multiplier = multiplier * value;
	}
}

/// <summary>
/// The speed bonus of upgrades for every product: each one multiplies it by its value.
/// </summary>
public class ProductSpeedGlobalBonus : INumberBonus
{
	private double multiplier;

	public ProductSpeedGlobalBonus(double bonus)
	{
		multiplier = bonus;
	}

	public double bonus
	{
		get { return multiplier; }
	}

	public double ApplyBonus(double originNumber)
	{
		return originNumber * multiplier;
	}

	public void UpdateBonus(double value)
	{
		multiplier *= value;
	}
}

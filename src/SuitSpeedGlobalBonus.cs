/// <summary>
/// The speed bonus of the worn suits: value is the added rate, so speed is multiplied by
/// 1 + value (0: no bonus). UpdateBonus replaces the value.
/// </summary>
public class SuitSpeedGlobalBonus : INumberBonus
{
	private double rate;

	public SuitSpeedGlobalBonus(double bonus)
	{
		rate = bonus;
	}

	public double bonus
	{
		get { return 1 + rate; }
	}

	public double ApplyBonus(double originNumber)
	{
		return originNumber * bonus;
	}

	public void UpdateBonus(double value)
	{
		rate = value;
	}
}

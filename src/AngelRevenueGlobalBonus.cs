/// <summary>
/// The angels' revenue bonus: each angel adds markup (AngelRevenueBonus) to a multiplier of 1,
/// so 100 angels at 0.02 multiply revenue by 3. UpdateBonus sets the angel count; UpdateMarkup
/// adds to the markup.
/// </summary>
public class AngelRevenueGlobalBonus : IBignumberBonus
{
	private BigNumber angelNumber;
	private double markup;

	public AngelRevenueGlobalBonus(BigNumber angelNumber)
	{
		this.angelNumber = (BigNumber)angelNumber.Clone();
	}

	public double AngelRevenueBonus
	{
		get { return markup; }
	}

	public BigNumber bonus
	{
		get { return (angelNumber * markup).Add(1); }
	}

	public void UpdateMarkup(float value)
	{
		markup += value;
	}

	public void ApplyBonus(ref BigNumber originNumber)
	{
		originNumber = originNumber * bonus;
	}

	public void UpdateBonus(BigNumber value)
	{
		angelNumber = (BigNumber)value.Clone();
	}
}

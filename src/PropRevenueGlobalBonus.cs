/// <summary>
/// The income boost bought with props or IAP, old version: each boost multiplies PropMultiplier
/// by its rate (x2 then x3 make x6). PropMultiplier is what BonusManager saves.
/// </summary>
public class PropRevenueGlobalBonus : IBignumberBonus
{
	public BigNumber PropMultiplier { get; private set; }

	public PropRevenueGlobalBonus(BigNumber multiplier)
	{
		PropMultiplier = multiplier;
	}

	public PropRevenueGlobalBonus(float rate)
	{
		PropMultiplier = new BigNumber().SetNumber(rate);
	}

	public BigNumber bonus
	{
		get { return PropMultiplier; }
	}

	public void ApplyBonus(ref BigNumber originNumber)
	{
		originNumber = originNumber * PropMultiplier;
	}

	public void UpdateBonus(BigNumber value)
	{
		PropMultiplier = PropMultiplier * value;
	}
}

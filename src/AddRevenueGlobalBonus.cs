/// <summary>
/// The income boost bought with props or IAP, new version: the boosts add up, so x1 with boosts
/// of 2 and 3 make x6. bonus is the total multiplier and what BonusManager saves.
/// </summary>
public class AddRevenueGlobalBonus : IBignumberBonus, ILongBonus
{
	public BigNumber bonus { get; private set; }

	long ILongBonus.bonus
	{
		get { return (long)(bonus.number * System.Math.Pow(1000d, bonus.units)); }
	}

	public AddRevenueGlobalBonus(BigNumber bonus)
	{
		this.bonus = bonus;
	}

	public AddRevenueGlobalBonus(float bonus)
	{
		this.bonus = new BigNumber().SetNumber(bonus);
	}

	public void ApplyBonus(ref BigNumber originNumber)
	{
		originNumber = originNumber * bonus;
	}

	public long ApplyBonus(long originNumber)
	{
		return originNumber * ((ILongBonus)this).bonus;
	}

	public void UpdateBonus(BigNumber value)
	{
		bonus = bonus + value;
	}

	public void UpdateBonus(long value)
	{
		bonus = bonus + new BigNumber().SetNumber(value);
	}
}

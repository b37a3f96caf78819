/// <summary>
/// One manager (director) as the manager window shows it: a row of CSV/manager_config plus whether
/// the player can pay for it and whether the business it runs is open.
/// Type: 1 runs a business, 2 cash, 3 crate drop, 4 unlocks buying all upgrades at once.
/// PrizeType: 1 paid in cash, 2 paid in angels.
/// </summary>
public class ManagerViewModel
{
	public int ID;

	public int Type;

	public string BusinessId;

	public BigNumber Price;

	public int PrizeType;

	public string LocalizationKey;

	public string Description;

	public bool IsAfford;

	public bool IsPropertyUnlocked;

	public ManagerViewModel Copy()
	{
		return (ManagerViewModel)MemberwiseClone();
	}
}

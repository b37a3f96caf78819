/// <summary>
/// An upgrade not bought yet, as the upgrade window lists it; islocked while it cannot be paid for.
/// </summary>
public class UpgradeViewModel
{
	public int id;

	public bool islocked;
}

/// <summary>
/// An upgrade paid in angels, listed on the angel tab.
/// </summary>
public class UpgradeAngelViewModel : UpgradeViewModel
{
}

/// <summary>
/// The saved state of the wheels: today's free and gold spins, and a bought gold spin not yet used.
/// </summary>
public class SlotsStateModel
{
	public bool isFreeUsed;
	public bool isGoldUsed;
	public bool purchasedGoldSpin;
}

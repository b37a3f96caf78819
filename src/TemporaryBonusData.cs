/// <summary>
/// A timed bonus kept by BonusManager and saved with it as JSON: it multiplies the speed
/// (bonusType 0), the revenue (1) or the cost (2) by bonusRate for lastTime more seconds.
/// </summary>
public class TemporaryBonusData
{
	public string id;
	public int bonusType;
	public double bonusRate;
	public double lastTime;

	public bool IsSpeedBonus
	{
		get { return bonusType == 0; }
	}

	public bool IsRevenueBonus
	{
		get { return bonusType == 1; }
	}

	public bool IsCostBonus
	{
		get { return bonusType == 2; }
	}
}

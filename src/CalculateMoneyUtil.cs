/// <summary>
/// What the unlocked products earn together in a span of time, at their current revenue per
/// second (global bonuses included): the worth of instant-cash rewards; offline, only the products
/// run by managers earn.
/// </summary>
public static class CalculateMoneyUtil
{
	public static BigNumber GetEarnedNumberBySeconds(double seconds, bool managedOnly = false)
	{
		BigNumber earned = new BigNumber();
		foreach (RuntimeProductData data in Singleton<InstanceManager>.Instance.ProductManager.ProductDatas)
		{
			if (!data.SaveData.locked && (data.SaveData.isAuto || !managedOnly))
			{
				data.UpdateState();
				earned.Add(data.RevenuePerSec);
			}
		}
		return earned.Times(seconds);
	}

	public static BigNumber GetEarnedNumberByHours(double hours)
	{
		return GetEarnedNumberBySeconds(hours * 3600d);
	}

	public static BigNumber GetEarnedNumberByDays(double days)
	{
		return GetEarnedNumberBySeconds(days * 86400d);
	}
}

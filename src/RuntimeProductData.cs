using System;
using System.Collections.Generic;

/// <summary>
/// One product in play: its two config rows, its saved state, and the figures worked out from
/// them by UpdateState (cost of the next purchase, revenue, cycle time).
/// </summary>
public class RuntimeProductData
{
	// 周期短于此时间(秒)的自动产品按每秒显示收益，与 ProductItemView 显示满进度条的阈值一致
	private const double SHOW_SEC_TIME = 0.3d;

	public ProductDataConfig DataConfig;
	public ProductViewConfig ViewConfig;
	public ProductSaveModel SaveData;

	// 购买 currentBuyRate 个的总价
	public BigNumber currentCost = new BigNumber();
	// 每轮收益（未乘全局加成）
	public BigNumber currentRevenue = new BigNumber();
	// 每秒收益（已乘全局加成）
	public BigNumber RevenuePerSec = new BigNumber();
	public int currentBuyRate = 1;
	// 一轮所需秒数
	public double NeedTime;
	// 已达成的加速里程碑数
	public int SpeedLevel;

	public RuntimeProductData(ProductDataConfig dataConfig, ProductViewConfig viewConfig, ProductSaveModel saveData)
	{
		DataConfig = dataConfig;
		ViewConfig = viewConfig;
		SaveData = saveData;
	}

	/// <summary>
	/// Works the figures out again from the owned counts, the reached milestones and the global
	/// bonuses. A milestone counts when its product owns need_number units (id "99": every product
	/// does) and it names this product or "99" as effectBussinessId.
	/// </summary>
	public void UpdateState()
	{
		BonusManager bonusManager = Singleton<InstanceManager>.Instance.BonusManager;
		double speed = 1d;
		double profit = 1d;
		int speedLevel = 0;
		foreach (ProductAchieveBonus bonus in Singleton<InstanceManager>.Instance.CSVModelManager.ProductAchieveBonuses)
		{
			if ((bonus.effectBussinessId == DataConfig.id || bonus.effectBussinessId == GameConst.ALL_INDUSTRIES) && OwnedNumber(bonus.id) >= bonus.need_number)
			{
				speed *= bonus.speed;
				profit *= bonus.profit;
				if (bonus.speed != 1)
				{
					speedLevel++;
				}
			}
		}
		ProductUpgradeManager upgradeManager = Singleton<InstanceManager>.Instance.ProductUpgradeManager;
		speed *= upgradeManager.GetProductSpeed(DataConfig.id);
		profit *= upgradeManager.GetProductProfit(DataConfig.id);
		SpeedLevel = speedLevel;
		NeedTime = DataConfig.time / (speed * bonusManager.GlobalSpeedBonus);

		currentRevenue = new BigNumber().SetNumber(DataConfig.revenue * SaveData.total_number * profit);
		double gildProfit = Singleton<InstanceManager>.Instance.GildManager.GetProductProfit(DataConfig.id);
		if (gildProfit > 0)
		{
			currentRevenue.Times(gildProfit);
		}
		RevenuePerSec = (currentRevenue * bonusManager.GlobalRevenueBonus).Times(1d / NeedTime);
		SaveData.showSec = SaveData.isAuto && NeedTime < SHOW_SEC_TIME;

		UpdateCost(bonusManager.GlobalCostBonus);
	}

	/// <summary>
	/// The k units after the n owned cost cost * c^n * (1 + c + ... + c^(k-1)) = cost * c^n * (c^k - 1) / (c - 1),
	/// times the cost bonus. It is worked out in log10 so that a large n does not overflow a double.
	/// A locked product is bought one at a time; at Max (-1) k is as many as the money affords, at
	/// least 1.
	/// </summary>
	private void UpdateCost(double bonus)
	{
		costBonus = bonus;
		double firstLog = Math.Log10(DataConfig.cost * bonus) + SaveData.total_number * Math.Log10(DataConfig.coefficient);
		int buyRate = Singleton<InstanceManager>.Instance.ProductManager.BuyRate;
		if (SaveData.locked)
		{
			buyRate = 1;
		}
		else if (buyRate == -1)
		{
			BigNumber money = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
			double moneyLog = money.isZero() ? double.NegativeInfinity : Math.Log10(money.number) + 3 * money.units;
			// log10 of 1 + money / price * (c - 1) is k * log10(c)
			double x = moneyLog - firstLog + Math.Log10(DataConfig.coefficient - 1);
			double log = x > 15 ? x : Math.Log10(1 + Math.Pow(10, x));
			buyRate = Math.Max(1, (int)Math.Floor(log / Math.Log10(DataConfig.coefficient)));
			// The logs round; the count is settled on the same BigNumber cost the buy button compares.
			while (buyRate > 1 && CostOf(firstLog, buyRate) > money)
			{
				buyRate--;
			}
			if (CostOf(firstLog, buyRate + 1) <= money)
			{
				buyRate++;
			}
		}
		currentBuyRate = buyRate;
		currentCost = CostOf(firstLog, buyRate);
	}

	private double costBonus = 1d;

	private BigNumber CostOf(double firstLog, int count)
	{
		double c = DataConfig.coefficient;
		// Within a double's range the sum is worked out directly, so that a price stays exact.
		double direct = Math.Pow(c, SaveData.total_number) * DataConfig.cost * costBonus * (count == 1 ? 1d : (Math.Pow(c, count) - 1) / (c - 1));
		if (!double.IsInfinity(direct))
		{
			return new BigNumber().SetNumber(direct);
		}
		double log = firstLog + count * Math.Log10(c) + Math.Log10(1 - Math.Pow(c, -count)) - Math.Log10(c - 1);
		int units = Math.Max(0, (int)Math.Floor(log / 3));
		return new BigNumber().SetNumber(Math.Pow(10, log - units * 3), units);
	}

	// 拥有数量；"99" 为所有产品中最少的拥有数量
	internal static int OwnedNumber(string id)
	{
		List<RuntimeProductData> datas = Singleton<InstanceManager>.Instance.ProductManager.ProductDatas;
		int number = id == GameConst.ALL_INDUSTRIES ? int.MaxValue : 0;
		foreach (RuntimeProductData data in datas)
		{
			if (id == GameConst.ALL_INDUSTRIES)
			{
				number = Math.Min(number, data.SaveData.total_number);
			}
			else if (data.DataConfig.id == id)
			{
				number = data.SaveData.total_number;
			}
		}
		return number;
	}
}

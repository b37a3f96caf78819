using Jalsarix;

/// <summary>
/// Runs one product's production for both kinds of product: an automatic one (with a manager)
/// starts a new cycle as each ends; a manual one runs one cycle per click and then stops. Each
/// finished cycle pays the product's revenue times the global revenue bonus.
/// </summary>
public class MixedProductRefreshController : IProductRefreshController
{
	private RuntimeProductData data;

	public MixedProductRefreshController(RuntimeProductData data)
	{
		this.data = data;
	}

	public void RefreshProgerss(float timeInterval, ProductItemView item)
	{
		ProductSaveModel saveData = data.SaveData;
		if (saveData.locked || (!saveData.isAuto && !saveData.isRun))
		{
			return;
		}

		saveData.runTime += timeInterval;
		if (saveData.runTime < data.NeedTime)
		{
			return;
		}

		int cycles = 1;
		if (saveData.isAuto)
		{
			// 一帧内可能完成多轮（周期很短时）
			cycles = (int)(saveData.runTime / data.NeedTime);
			saveData.runTime -= cycles * data.NeedTime;
		}
		else
		{
			saveData.runTime = 0;
			saveData.isRun = false;
		}

		BigNumber earned = (data.currentRevenue * Singleton<InstanceManager>.Instance.BonusManager.GlobalRevenueBonus).Times(cycles);
		Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(earned);

		if (saveData.isAuto)
		{
			item.AutoPerFinished();
		}
		else
		{
			// 手动生产完成，产品行恢复可点击状态
			NotificationManager.Instance.SendNotification(4u, saveData.id);
		}
	}
}
